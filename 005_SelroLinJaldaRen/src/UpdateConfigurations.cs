/*
 * Keeps an installed product's update settings in an encrypted XML file and moves them between
 * that file and typed properties. Load picks the folder: the product's Local folder if it exists
 * and the current user can write there, otherwise a folder under common application data. It
 * returns null when no file exists, and otherwise fills the properties through LoadConfigurations.
 * SaveConfigurations writes them back to ConfigFilePath, so that path must be set, by Load or by
 * the caller, before either instance method is used.
 */
using System;
using System.IO;
using Symeza.Cryptography;
using Symeza.RepositoryReader;
using Zentato.Net.Proxy;
using System.Security.AccessControl;
using System.Xml.Linq;

namespace SelroLin.JaldaRen
{
	public class UpdateConfigurations
	{
		private const string CONFIGFILENAME = "melreNia.config";
		/// <summary>
		/// Combined under the chosen folder, this gives
		/// &lt;folder&gt;\Config\MelreNia\melreNia.config.
		/// </summary>
		private const string CONFIGFILEPATH = "Config\\MelreNia";

		/// <summary>
		/// These element names are used for both reading and writing, so renaming one breaks files
		/// that are already saved; PROMOBVERSION holds ZentatoVersion.
		/// </summary>
		private const string SERIALNUMBER = "SERIALNUMBER";
		private const string PRODUCTKEY = "PRODUCTKEY";
		private const string PROMOBVERSION = "PROMOBVERSION";
		private const string SYSTEMID = "SYSTEMID";
		private const string LASTRUN = "LASTRUN";
		private const string INTERVAL = "INTERVAL";
		private const string CHECKFACTORYUPDATE = "CHECKFACTORYUPDATE";
		private const string ISSERVER = "ISSERVER";
		private const string LOCALNETWORKUPDATE = "LOCALNETWORKUPDATE";
		private const string COMPUTERNAME = "COMPUTERNAME";

		public string SerialNumber { get; set; }
		public string ProductKey { get; set; }
		public string ZentatoVersion { get; set; }
		public string SystemId { get; set; }
		public DateTime? LastRun {  get; set; }
		public int Interval { get; set; }
		public bool CheckFactoryUpdate { get; set; }
		public bool IsServer { get; set; }
		public bool IsLocalNetWorkUpdate { get; set; }
		public string ComputerName { get; set; }
		public DirectoryInfo InstalledProductPath { get; set; }
		public ZentatoInfo ZentatoInfo { get; set; }
		public ProxyConfig ProxyConfig { get; set; }
		public string ConfigFilePath { get; set; }

		public UpdateConfigurations() { }

		public static UpdateConfigurations Load(ZentatoInfo zentatoInfo, DirectoryInfo installedProductPath)
		{
			var config = new UpdateConfigurations
			{
				ZentatoInfo = zentatoInfo,
				InstalledProductPath = installedProductPath
			};

			var configDirPath = Path.Combine(installedProductPath.FullName, "Local");

			// The Local folder is used only when it exists and the current user's rules allow
			// Write with no deny.
			if (!Directory.Exists(configDirPath) || 
				!PermissionVerifier.VerifyPermissionInDirectory(configDirPath, FileSystemRights.Write))
			{
				configDirPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
				// The fallback is <common application data>\symeza\<folder from GetLocalFolder>.
				configDirPath = Path.Combine(configDirPath, "symeza", zentatoInfo.GetLocalFolder());
			}
			config.ConfigFilePath = Path.Combine(configDirPath, CONFIGFILEPATH, CONFIGFILENAME);

			// A missing file gives null rather than default settings, so callers must handle null.
			if (!File.Exists(config.ConfigFilePath))
			{
				return null;
			}

			config.LoadConfigurations();

			return config;
		}

		public void LoadConfigurations()
		{
			if (!File.Exists(ConfigFilePath))
			{
				throw new FileNotFoundException("File not found: " + ConfigFilePath);
			}

			var cryptographer = new Cryptographer();
			var sxml = cryptographer.ReadEncryptedFile(ConfigFilePath);

			// Null or empty text from the cryptographer is treated as a read failure.
			if (string.IsNullOrEmpty(sxml))
			{
				throw new Exception("Cannot read Xml Config file");
			}

			var xelement = XElement.Parse(sxml);

			// Descendants visits nested elements at any depth. Names must match exactly, and a
			// namespaced name fails because ToString includes the namespace. When an element
			// repeats, the last one wins.
			foreach (var element in xelement.Descendants())
			{
				if (element.Name.ToString() == SERIALNUMBER) SerialNumber = element.Value;
				if (element.Name.ToString() == PRODUCTKEY) ProductKey = element.Value;
				if (element.Name.ToString() == PROMOBVERSION) ZentatoVersion = element.Value;
				if (element.Name.ToString() == SYSTEMID) SystemId = element.Value;
				if (element.Name.ToString() == LASTRUN) {

					// A value that does not parse leaves lastRun at DateTime.MinValue, which is
					// still stored, so LastRun becomes non-null.
					DateTime.TryParse(element.Value, out DateTime lastRun);

					LastRun = lastRun;
				}
				if (element.Name.ToString() == INTERVAL) {
					
					// Text that does not parse sets Interval to 0.
					int.TryParse(element.Value, out int interval);
					Interval = interval;
				}
				if (element.Name.ToString() == CHECKFACTORYUPDATE) {

					// bool.TryParse ignores case, so the "true" and "false" that XElement writes
					// read back correctly, and any other text gives false.
					bool.TryParse(element.Value, out bool checkFactoryUpdate);
					CheckFactoryUpdate = checkFactoryUpdate;
				}
				if (element.Name.ToString() == ISSERVER) {

					bool.TryParse(element.Value, out bool isServer);
					IsServer = isServer;
				}
				if (element.Name.ToString() == LOCALNETWORKUPDATE) {

					bool.TryParse(element.Value, out bool isLocalNetWorkUpdate);
					IsLocalNetWorkUpdate = isLocalNetWorkUpdate;
				}
				if (element.Name.ToString() == COMPUTERNAME) ComputerName = element.Value;
			}
		}

		public void SaveConfigurations()
		{
			if (string.IsNullOrEmpty(ConfigFilePath))
			{
				return;
			}

			var xelement = new XElement("CONFIGURATIONS");
			
			if (!string.IsNullOrEmpty(SerialNumber)) xelement.Add(new XElement(SERIALNUMBER, SerialNumber));
			if (!string.IsNullOrEmpty(ProductKey)) xelement.Add(new XElement(PRODUCTKEY, ProductKey));
			if (!string.IsNullOrEmpty(ZentatoVersion)) xelement.Add(new XElement(PROMOBVERSION, ZentatoVersion));
			if (!string.IsNullOrEmpty(SystemId)) xelement.Add(new XElement(SYSTEMID, SystemId));
			// ToShortDateString drops the time and uses the current culture, so a value saved at
			// 14:30 reads back at midnight, parsed by the culture of the reading process.
			if (LastRun.HasValue) xelement.Add(new XElement(LASTRUN, LastRun.Value.ToShortDateString()));
			// A zero or negative interval is left out, and reading the file back then leaves
			// Interval at its default of 0.
			if (Interval > 0) xelement.Add(new XElement(INTERVAL, Interval));

			// The three flags are always written, so each survives a round trip even when false.
			xelement.Add(new XElement(CHECKFACTORYUPDATE, CheckFactoryUpdate));
			xelement.Add(new XElement(ISSERVER, IsServer));
			xelement.Add(new XElement(LOCALNETWORKUPDATE, IsLocalNetWorkUpdate));

			if (!string.IsNullOrEmpty(ComputerName)) xelement.Add(new XElement(COMPUTERNAME, ComputerName));

			// This resolves to the Config\MelreNia folder that holds the file.
			var dirPath = Path.GetDirectoryName(ConfigFilePath);

			if (!Directory.Exists(dirPath))
			{
				// Creates the whole Config\MelreNia chain on first save.
				Directory.CreateDirectory(dirPath);
			}

			var cryptographer = new Cryptographer();

			// The root element is serialized with children named to match what LoadConfigurations
			// looks for.
			cryptographer.WriteEncryptedFile(xelement.ToString(), ConfigFilePath);
		}
	}
}
