/*
 * Removes a fixed set of add-in folders from the installed product when the installed or incoming
 * version has revision 36 and the product owns neither of two specific plugins. LoadInfo reads
 * both version files: the installed one under InstalledProductPath\Program\bin and the incoming
 * one under the temp path. It must run before CanExecute. CanExecute first asks DataProvider for
 * the product's system plugins and license plugins and returns false if either contains the listed
 * id; only then does it check the revisions. Execute does not call CanExecute itself, so the
 * caller must gate it.
 */
using SelroLin.Models;
using Zentato.Entities;
using SelroLin.Components;
using SelroLin.Hardware;
using System;
using System.Collections.Generic;
using System.IO;
using File = System.IO.File;
using System.Xml.Linq;

namespace SelroLin.Infrastructure.App
{
    /// <summary>
    /// Resolve um problema na atualização da versão 36
    /// Esta versão tem a mesma revisão da versão 35, mas não traz a nova versão do WardrobesBuilder
    /// E por este motivo o updater remove este plugin.
    /// </summary>
    public class WardrobesBuilderFix
    {
        /// <summary>
        /// Root of the extracted update, used only to locate its version file.
        /// </summary>
        private String _tempPath;

        /// <summary>
        /// Installed version; it is null until LoadInfo runs, and also when the version file is
        /// missing.
        /// </summary>
        public ZentatoVersion ZentatoVersion { get; set; }

        public ZentatoVersion TempZentatoVersion { get; set; }

        public WardrobesBuilderFix(String tempPath)
        {
            if (String.IsNullOrEmpty(tempPath))
            {
                throw new ArgumentNullException("tempPath", "The value cannot be null");
            }

            _tempPath = tempPath;
        }

        public void LoadInfo()
        {
            ZentatoVersion = GetZentatoVersion();
            TempZentatoVersion = GetTempZentatoVersion();
        }

        public bool CanExecute()
        {
            // The plugin checks run before the version test, so every call queries DataProvider
            // even when neither revision is 36.
            if (HasWardrobesBuilderAsSystemPlugin() || HasWardrobesBuilderAsLicensePlugin())
            {
                return false;
            }

            //Se a versão atual do Zentato for revisão === 36
            if ((ZentatoVersion != null && ZentatoVersion.Revision == 36) ||
                (TempZentatoVersion != null && TempZentatoVersion.Revision == 36))
            {
                return true;
            }


            return false;
        }

        public void Execute()
        {
            String installedProductPath = AppInfo.GetInstance().UpdateConfig.InstalledProductPath.FullName;
            String addinPath = String.Empty;

            // Each folder is deleted recursively only if it exists, so running it again just skips
            // folders already gone. A deletion error, such as a locked file, throws out of Execute
            // and leaves the later folders in place.
            addinPath = Path.Combine(installedProductPath, "Program\\Addins\\~Sugestao_WardrobesBuilder");
            if (Directory.Exists(addinPath)) { Directory.Delete(addinPath, true); }

            addinPath = Path.Combine(installedProductPath, "Program\\Addins\\~WardrobesBuilder");
            if (Directory.Exists(addinPath)) { Directory.Delete(addinPath, true); }

            addinPath = Path.Combine(installedProductPath, "Program\\Addins\\~WardrobesBuilder_Commands");
            if (Directory.Exists(addinPath)) { Directory.Delete(addinPath, true); }

            addinPath = Path.Combine(installedProductPath, "Program\\Addins\\WardrobesBuilder");
            if (Directory.Exists(addinPath)) { Directory.Delete(addinPath, true); }

            addinPath = Path.Combine(installedProductPath, "Program\\Addins\\WardrobesBuilder_Commands");
            if (Directory.Exists(addinPath)) { Directory.Delete(addinPath, true); }
        }

        private ZentatoVersion GetZentatoVersion()
        {
            String zentatoVersionFilePath = Path.Combine(AppInfo.GetInstance().UpdateConfig.InstalledProductPath.FullName, "Program\\bin\\zentato.version");
            return MountZentatoVersion(zentatoVersionFilePath);
        }

        private ZentatoVersion GetTempZentatoVersion()
        {
            String zentatoVersionFilePath = Path.Combine(_tempPath, "Program\\bin\\zentato.version");
            return MountZentatoVersion(zentatoVersionFilePath);
        }

        /// <summary>
        /// Parses the same way as in UpdateRevision. It returns null for a missing file and throws
        /// for a missing ReleaseInfo element or a missing or non-integer Version, Revision or Build
        /// attribute. Commit is set only when present.
        /// </summary>
        private ZentatoVersion MountZentatoVersion(String zentatoVersionFilePath)
        {
            if (String.IsNullOrEmpty(zentatoVersionFilePath))
            {
                return null;
            }

            if (!File.Exists(zentatoVersionFilePath))
            {
                return null;
            }

            var node = XElement.Load(zentatoVersionFilePath).Element("ReleaseInfo");

            ZentatoVersion zentatoVersion = new ZentatoVersion();
            zentatoVersion.Version = Int32.Parse(node.Attribute("Version").Value);
            zentatoVersion.Revision = Int32.Parse(node.Attribute("Revision").Value);
            zentatoVersion.Build = Int32.Parse(node.Attribute("Build").Value);

            if (node.Attribute("Commit") != null)
            {
                zentatoVersion.Commit = Int32.Parse(node.Attribute("Commit").Value);
            }

            return zentatoVersion;
        }

        private Boolean HasWardrobesBuilderAsSystemPlugin()
        {
            var serialNumber = AppInfo.GetInstance().UpdateConfig.SerialNumber;
            // The serial number from the update configuration selects the product, whose Id is
            // then used to fetch its system plugins.
            var product = DataProvider.GetInstance().GetProduct(serialNumber);
            List<SystemPlugin> systemPlugins = DataProvider.GetInstance().GetSystemPlugins(product.Id);
            if (systemPlugins != null && systemPlugins.Count > 0)
            {
                // True when any system plugin has UseRightProductId 2377; a null or empty list
                // counts as not having it.
                return systemPlugins.Exists(p => p.UseRightProductId == 2377);
            }

            return false;
        }

        private Boolean HasWardrobesBuilderAsLicensePlugin()
        {
            var serialNumber = AppInfo.GetInstance().UpdateConfig.SerialNumber;
            List<License> plugins = DataProvider.GetInstance().GetPlugins(serialNumber);
            if (plugins != null && plugins.Count > 0)
            {
                // Same test against the license plugins, matching on ERPProductId 6314.
                return plugins.Exists(p => p.ERPProductId == 6314);
            }

            return false;
        }


    }
}
