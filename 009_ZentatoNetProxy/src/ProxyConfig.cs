/*
 * Reads and writes the proxy settings kept in an XML file under the common application data
 * folder, and turns them into a WebProxy. Load reads that file; when it is missing,
 * FindOtherProxyCofig first migrates settings from an older XML file or from an encrypted legacy
 * file, and each of its branches calls Save so the new file exists before Load reads it. A file
 * that fails to deserialize is deleted and replaced in memory by a default instance.
 */
using Zentato.Net.Proxy;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Linq;
using Symeza.Cryptography;
using Symeza.DataAccess.Infrastructure;

namespace Zentato.Net.Proxy
{
    public class ProxyConfig
    {
        /// <summary>
        /// Element names matched in the decrypted legacy XML by LoadOldProxyConfig; the match is
        /// exact and case-sensitive.
        /// </summary>
        private const string PROXYADDRESS = "PROXYADDRESS";
        private const string PROXYPORT = "PROXYPORT";
        private const string PROXYUSER = "PROXYUSER";
        private const string PROXYPASSWORD = "PROXYPASSWORD";
        private const string USEPROXY = "USEPROXY";
        private const string PROXYAUTHENTICATION = "PROXYAUTHENTICATION";
        /// <summary>
        /// Older-format settings file, relative to the common application data folder, checked
        /// first during migration.
        /// </summary>
        private const string PROMOBPROXYCONFIG = @"Symeza\Zentato.Proxy.config";
        /// <summary>
        /// Current settings file, relative to the common application data folder; the constructor
        /// and Load both build their path from it.
        /// </summary>
        private const string PROMOBDESIGNPROXYCONFIG = @"Zentato\Zentato.Proxy.config";

        private string _proxyConfigPath = null;
        private string _directory = null;

        public bool UseProxy { get; set; }

        public bool ProxyAuthentication { get; set; }

        public string ProxyAddress { get; set; }

        public int ProxyPort { get; set; }

        public string ProxyUser { get; set; }

        public string ProxyPassword { get; set; }

        [XmlIgnore]
        public WebProxy WebProxy
        {
            // A new WebProxy is built on every read, so later property changes show up the next
            // time it is read.
            get
            {
                if (UseProxy && !string.IsNullOrEmpty(ProxyAddress))
                {
                    var webProxy = new WebProxy(ProxyAddress);
                    // A port of zero or below keeps the address-only proxy; a port of 8080
                    // rebuilds it with both address and 8080.
                    if (ProxyPort > 0)
                        webProxy = new WebProxy(ProxyAddress, ProxyPort);

                    // Credentials are attached only when authentication is on; otherwise the user
                    // and password are ignored.
                    if (ProxyAuthentication)
                    {
                        webProxy.Credentials = new NetworkCredential(ProxyUser, ProxyPassword);
                    }

                    return webProxy;
                }
                return null;
            }
        }

        public ProxyConfig()
        {
            // Save writes to this path, which is why a migrated config ends up where Load looks
            // for it.
            var appPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            _proxyConfigPath = Path.Combine(appPath, PROMOBDESIGNPROXYCONFIG);

            _directory = new FileInfo(_proxyConfigPath).DirectoryName;
        }

        public static ProxyConfig Load()
        {
            var appPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            var proxyConfigPath = Path.Combine(appPath, PROMOBDESIGNPROXYCONFIG);

            if (!File.Exists(proxyConfigPath))
            {
                try
                {
                    // The return value is not used: FindOtherProxyCofig has already saved the
                    // result to proxyConfigPath, which the load below then reads. Any exception
                    // during migration falls back to defaults, and nothing is written to disk in
                    // that case.
                    FindOtherProxyCofig();
                }
                catch (Exception)
                {
                    return new ProxyConfig();
                }
            }

            try
            {
                return XmlObjectSerializer<ProxyConfig>.Load(proxyConfigPath);
            }
            catch (Exception)
            {
                try
                {
                    // A file that cannot be deserialized is removed; a failed delete is ignored,
                    // and the defaults are returned either way.
                    File.Delete(proxyConfigPath);
                }
                catch { }

                return new ProxyConfig();
            }
        }

        private static ProxyConfig FindOtherProxyCofig()
        {
            var appPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            var proxyConfigPath = Path.Combine(appPath, PROMOBPROXYCONFIG);
            var proxy = new ProxyConfig();

            // Order of precedence: the older-format XML file, then the encrypted legacy file, then
            // defaults. Whichever applies is saved to the current path.
            if (File.Exists(proxyConfigPath))
            {
                proxy = XmlObjectSerializer<ProxyConfig>.Load(proxyConfigPath);
                proxy.Save();
                return proxy;
            }

            var proxyConfigFile = GetOldProxyConfigFile();
            if (string.IsNullOrEmpty(proxyConfigFile) || !File.Exists(proxyConfigFile))
            {
                proxy.Save();
                return proxy;
            }

            proxy = LoadOldProxyConfig(proxy, proxyConfigFile);
            proxy.Save();
            
            return proxy;
        }

        public static ProxyConfig Load(string proxyConfigFile)
        {
            // Unlike the parameterless Load, a missing file is an error here, not a reason to fall
            // back to defaults.
            if (!File.Exists(proxyConfigFile))
                throw new FileNotFoundException("The current file doesn't exist. Create one or pass a valid file path", proxyConfigFile);

            try
            {
                return XmlObjectSerializer<ProxyConfig>.Load(proxyConfigFile);
            }
            catch
            {
                try
                {
                    File.Delete(proxyConfigFile);
                }
                catch { }

                return new ProxyConfig();
            }
        }

        public void Save()
        {
            if (!Directory.Exists(_directory))
                Directory.CreateDirectory(_directory);

            // Any existing file is deleted before serializing, so the new write never lands on top
            // of old content.
            if (File.Exists(_proxyConfigPath))
                File.Delete(_proxyConfigPath);

            XmlObjectSerializer<ProxyConfig>.Save(this, _proxyConfigPath);
        }

        /// <summary>
        /// The file goes to the given path, but the directory that gets created is still the one
        /// for the default config path.
        /// </summary>
        public void Save(string proxyConfigFile)
        {
            if (!Directory.Exists(_directory))
                Directory.CreateDirectory(_directory);

            if (File.Exists(proxyConfigFile))
                File.Delete(proxyConfigFile);

            XmlObjectSerializer<ProxyConfig>.Save(this, proxyConfigFile);
        }

        private static ProxyConfig LoadOldProxyConfig(ProxyConfig proxyConfig, string oldProxyFile)
        {
            if (string.IsNullOrEmpty(oldProxyFile) || !File.Exists(oldProxyFile))
                return proxyConfig;

            // The legacy file is decrypted to XML text; empty text leaves the passed-in config
            // unchanged.
            var xml = new Cryptographer("<LEGACY_CONFIG_KEY>").ReadEncryptedFile(oldProxyFile);
            if (string.IsNullOrEmpty(xml))
                return proxyConfig;

            var doc = XElement.Parse(xml);

            // Every descendant element is checked, whatever its depth. A later duplicate element
            // overwrites an earlier one.
            foreach (var element in doc.Descendants())
            {
                if (element.Name.ToString() == USEPROXY)
                {
                    bool useProxy = false;
                    // If parsing fails, TryParse sets the out value to false, so an unreadable
                    // flag turns the setting off rather than keeping its earlier value.
                    bool.TryParse(element.Value, out useProxy);
                    proxyConfig.UseProxy = useProxy;
                }

                if (element.Name.ToString() == PROXYAUTHENTICATION)
                {
                    bool proxyAuthentication = false;
                    bool.TryParse(element.Value, out proxyAuthentication);
                    proxyConfig.ProxyAuthentication = proxyAuthentication;
                }

                if (element.Name.ToString() == PROXYADDRESS)
                {
                    proxyConfig.ProxyAddress = element.Value;
                }

                if (element.Name.ToString() == PROXYPORT)
                {
                    int proxyPort = 0;
                    // A non-numeric port becomes 0, which the WebProxy getter treats as no port.
                    int.TryParse(element.Value, out proxyPort);
                    proxyConfig.ProxyPort = proxyPort;
                }

                if (element.Name.ToString() == PROXYUSER)
                    proxyConfig.ProxyUser = element.Value;

                if (element.Name.ToString() == PROXYPASSWORD)
                    proxyConfig.ProxyPassword = element.Value;
            }
            return proxyConfig;
        }

        private static string GetOldProxyConfigFile()
        {
            var appPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            appPath = Path.Combine(appPath, "symeza");

            if (!Directory.Exists(appPath))
                return string.Empty;

            var dirInfo = new DirectoryInfo(appPath);
            // Every file under the folder is listed recursively. The first one whose name equals
            // "proxy.config" exactly, case included, is chosen; the empty string means none was
            // found.
            var files = dirInfo.GetFiles("*.*", SearchOption.AllDirectories);
            var file = files == null || files.Count() == 0 ? null : files.FirstOrDefault(f => f.Name.Equals("proxy.config"));

            if (file != null)
                return file.FullName;

            return string.Empty;
        }
    }
}
