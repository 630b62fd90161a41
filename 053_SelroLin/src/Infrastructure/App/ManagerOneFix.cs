/*
 * Deletes one library file from the installed Program\bin folder after an update that includes the
 * component with id 549 at version "2.2.5017" or later. Execute does nothing when the list is
 * empty, when the installation folder is missing, or when that component is absent.
 */
using System.Collections.Generic;
using System.IO;
using File = System.IO.File;
using System.Linq;
using Zentato.Entities;

namespace SelroLin.Infrastructure.App
{
    public class ManagerOneFix
    {
        public List<PublicationPackageItem> UpdatedPublicationPackageItems { get; set; }
        public DirectoryInfo ZentatoInstallationDir { get; set; }

        public ManagerOneFix(List<PublicationPackageItem> updatedPublicationPackageItems, DirectoryInfo zentatoInstallationDir)
        {
            UpdatedPublicationPackageItems = updatedPublicationPackageItems;
            ZentatoInstallationDir = zentatoInstallationDir;
        }

        public void Execute()
        {
            if (UpdatedPublicationPackageItems == null || UpdatedPublicationPackageItems.Count == 0)
            {
                return;
            }

            if (ZentatoInstallationDir == null || !ZentatoInstallationDir.Exists)
            {
                return;
            }

            PublicationPackageItem component = UpdatedPublicationPackageItems.Where(p => p.ComponentId == 549).FirstOrDefault();

            if (component == null)
            {
                return;
            }

            // Versions are compared as plain strings under the current culture, not number by
            // number. For example, "2.2.6000" passes and "2.2.4999" does not.
            if (component.PublicationVersion.CompareTo("2.2.5017") >= 0)
            {
                string managerFile = Path.Combine(ZentatoInstallationDir.FullName, @"Program\bin\Telerik.Windows.Controls.RadRichTextBoxRibbonBarUI.dll");

                if (File.Exists(managerFile))
                {
                    File.Delete(managerFile);
                }
            }
        }
    }
}
