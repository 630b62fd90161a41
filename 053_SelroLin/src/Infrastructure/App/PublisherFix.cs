/*
 * Installs the Publisher tool into the product's Program folder when an update includes the
 * component cPluginCatalogComponentId and no Publisher folder exists yet. Execute reads the
 * archive name from a remote configuration file and downloads that archive to the temporary
 * folder. It then unpacks it into Program\Publisher and copies the command executor from
 * Program\bin next to it. ProgramFolder and PublisherFolder yield null when the installation
 * folder or the Program folder is missing.
 */
using System;
using System.IO;
using File = System.IO.File;
using System.Xml.Linq;
using Zentato.Entities;
using Zentato.Publication.Services.Download;

namespace SelroLin.Infrastructure.App
{
    public class PublisherFix
    {
        private const string cPublisherUrl = "https://downloads.vendor.example/publisher/";
        private const string cPublisherConfigUrl = "https://downloads.vendor.example/publisher/publisherupdate.config";

        private const string cProgram = "Program";
        private const string cPublisher = "Publisher";

        private const string cExecutorComandos = "SymeZa.ExecutorDeComandos.exe";

        private const int cPluginCatalogComponentId = 775;

        public PublisherFix(System.Collections.Generic.List<PublicationPackageItem> updatedPublicationPackageItems, DirectoryInfo zentatoInstallationDir)
        {
            UpdatedPublicationPackageItems = updatedPublicationPackageItems;
            ZentatoInstallationDir = zentatoInstallationDir;
        }

        public System.Collections.Generic.List<PublicationPackageItem> UpdatedPublicationPackageItems { get; set; }
        public DirectoryInfo ZentatoInstallationDir { get; set; }

        public string ProgramFolder
        {
            get
            {
                if (ZentatoInstallationDir == null || !ZentatoInstallationDir.Exists)
                {
                    return null;
                }
                return Path.Combine(ZentatoInstallationDir.FullName, cProgram);
            }
        }

        public string PublisherFolder
        {
            get
            {
                // Depends on ProgramFolder, so both properties return null when the installation
                // directory is unset or absent.
                if (string.IsNullOrEmpty(ProgramFolder) || !Directory.Exists(ProgramFolder))
                {
                    return null;
                }

                return Path.Combine(ProgramFolder, cPublisher);
            }
        }

        public void Execute()
        {
            if (!PublisherDownloadNeeded())
            {
                return;
            }

            string publisherFilename = GetPublisherFileName();
            if (string.IsNullOrEmpty(publisherFilename)) 
            {
                return;
            }

            // An archive left in the temporary folder by an earlier run is deleted first, so the
            // download writes a fresh file.
            string localPublisherFile = Path.Combine(Path.GetTempPath(), publisherFilename + ".zip");
            if (File.Exists(localPublisherFile)) 
            {
                File.Delete(localPublisherFile);
            }

            var downloadService = new DownloadService();
            // The configured file name is appended to the base download address: name N is fetched
            // as <base>N and saved as N.zip in the temporary folder.
            downloadService.DownloadFile(cPublisherUrl + publisherFilename, localPublisherFile);

            // The folder must exist before unpacking and before the executor copy, which writes
            // into it; the archive is removed only after both steps succeed.
            Directory.CreateDirectory(PublisherFolder);

            SymeZa.Zip.Descompactar(localPublisherFile, PublisherFolder, true);

            File.Copy(Path.Combine(ProgramFolder, "bin", cExecutorComandos), Path.Combine(PublisherFolder, cExecutorComandos));

            File.Delete(localPublisherFile);
        }

        private bool PublisherDownloadNeeded() 
        {
            if (UpdatedPublicationPackageItems == null || UpdatedPublicationPackageItems.Count == 0)
            {
                return false;
            }

            if (!UpdatedPublicationPackageItems.Exists(p => p.ComponentId == cPluginCatalogComponentId))
            {
                return false;
            }

            // An existing Publisher folder counts as already installed, so the download runs at
            // most once per installation.
            if (Directory.Exists(PublisherFolder))
            {
                return false;
            }

            return true;
        }

        private string GetPublisherFileName() 
        {
            // Loads the configuration over the network on every call. Returns null when the
            // PublisherVersionControl element or its FileName attribute is missing.
            XElement xml = XElement.Load(cPublisherConfigUrl);
            if (xml == null) 
            {
                return null;
            }

            XElement publisherVersionControlElement = xml.Element("PublisherVersionControl");
            if (publisherVersionControlElement == null) 
            {
                return null;
            }

            var fileNameAttribute = publisherVersionControlElement.Attribute("FileName");
            if (fileNameAttribute == null) 
            {
                return null;
            }

            return fileNameAttribute.Value;
        }
    }
}
