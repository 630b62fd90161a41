/*
 * Deletes the installed product's Program\Addins\~ConnectTool folder when the version file staged
 * under the temporary update path reports a Revision below 60. Execute reads
 * Program\bin\zentato.version under that temp path. It needs AppInfo's UpdateConfig to be set,
 * because the folder to delete lies under its InstalledProductPath.
 */
using SelroLin.Models;
using System;
using System.IO;
using System.Xml.Linq;

namespace SelroLin.Infrastructure.App
{
    public class ConnectFix
    {
        private string _tempPath;

        public ConnectFix(string tempPath)
        {
            // Empty paths are rejected along with null.
            if (string.IsNullOrEmpty(tempPath))
            {
                throw new ArgumentNullException("tempPath", "The value cannot be null");
            }

            _tempPath = tempPath;
        }

        public void Execute()
        {
            ZentatoVersion tempZentatoVersion = GetTempZentatoVersion();

            // Example: Revision 59 deletes the folder with all its contents. Revision 60, or a
            // missing version file, leaves it in place.
            if (tempZentatoVersion != null && tempZentatoVersion.Revision < 60)
            {
                string connectPath = Path.Combine(AppInfo.GetInstance().UpdateConfig.InstalledProductPath.FullName, @"Program\Addins\~ConnectTool");
                if (Directory.Exists(connectPath))
                {
                    Directory.Delete(connectPath,true);
                }
            }
        }

        private ZentatoVersion GetTempZentatoVersion()
        {
            string zentatoVersionFilePath = Path.Combine(_tempPath, @"Program\bin\zentato.version");
            return MountZentatoVersion(zentatoVersionFilePath);
        }

        private ZentatoVersion MountZentatoVersion(string zentatoVersionFilePath)
        {
            if (string.IsNullOrEmpty(zentatoVersionFilePath))
            {
                return null;
            }

            if (!File.Exists(zentatoVersionFilePath))
            {
                return null;
            }

            // Version, Revision and Build must be present and numeric, or reading them throws.
            // Commit is optional and keeps its default when absent.
            XElement xEl = XElement.Load(zentatoVersionFilePath).Element("ReleaseInfo");

            var programVersion = new ZentatoVersion
            {
                Version = int.Parse(xEl.Attribute("Version").Value),
                Revision = int.Parse(xEl.Attribute("Revision").Value),
                Build = int.Parse(xEl.Attribute("Build").Value)
            };

            if (xEl.Attribute("Commit") != null)
            {
                programVersion.Commit = int.Parse(xEl.Attribute("Commit").Value);
            }

            return programVersion;
        }
    }
}
