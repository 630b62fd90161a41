/*
 * Creates a small XML integration file in the component's Program/Config/Integration folder and
 * adds it to the component file list. It then uploads a zipped copy to the blob container.
 * CopyIntegrationFile writes the XML, records its MD5 and length, compresses it, adds the new
 * ComponentFile, saves the control list to the temp folder and deletes the unzipped XML.
 * UploadIntegrationFile builds an upload item from the stored ComponentFile, named by the zip name
 * and given the MD5 as blob name. It then uploads the item through an UploadService that has no
 * worker.
 */
using SymeZa;
using SymeZa.MD5;
using Symeza.DataAccess.Infrastructure;
using Zentato.Publication.DTOs;
using Zentato.Publication.Entities;
using Zentato.Publication.Entities.Upload;
using Zentato.Publication.Providers;
using SelroLin.Components.Extensions;
using System.IO;
using System.Xml.Linq;

namespace Zentato.Publication.Services.Upload
{
    internal sealed class WildcardService
    {
        /// <summary>
        /// Public and not readonly, so any code can redirect where control lists are saved.
        /// </summary>
        public static string BASETEMPFOLDER = Path.Combine(Path.GetTempPath(), "Publisher");

        #region Private Fields
        private const string WILDCARDNAME = "Publisher.xml";
        private const string CONTAINERLIST = "files";
        private ComponentFilesList _componentInfo;
        private string _wildcardPath;
        private string _relativePath;
        private ComponentFile _componentFileInfo;
        private readonly string _serialNumber;
        private readonly int _componentId;
        /// <summary>
        /// Full path of the XML file, recomputed from the integration folder on each use.
        /// </summary>
        private string _wildcardFilePath => Path.Combine(_wildcardPath, WILDCARDNAME);
        #endregion Private Fields

        public WildcardService(ComponentFilesList componentInfo, string serialNumber, int componentId)
        {
            _componentInfo = componentInfo;
            _relativePath = Path.Combine("Program", "Config", "Integration");
            // The integration folder sits under the component's BasePath, and the same relative
            // path is stored on the ComponentFile.
            _wildcardPath = Path.Combine(componentInfo.BasePath, _relativePath);
            _serialNumber = serialNumber;
            _componentId = componentId;
        }

        #region Public Methods
        public void CopyIntegrationFile()
        {
            CreateIntegrationFile();

            string zipFilePath = _wildcardFilePath + ".zip";
            string zipPath = WILDCARDNAME + ".zip";

            // The MD5 is taken before zipping and later becomes the blob name.
            string md5 = MD5.CalcularStringMD5(_wildcardFilePath);

            // Any zip left from an earlier run is removed before compressing.
            if (File.Exists(zipFilePath))
            {
                File.Delete(zipFilePath);
            }

            Zip.Compactar(_wildcardFilePath, zipFilePath);
            var fileInfo = new FileInfo(_wildcardFilePath);
            // The recorded length is that of the unzipped XML, not the zip. UploadBlob uses it to
            // choose the upload method.
            string fileLength = fileInfo.Length.ToString();

            _componentFileInfo = new ComponentFile()
            {
                FileIsToUpdate = true,
                Lenght = fileLength,
                MD5 = md5,
                Name = new FileInfo(_wildcardFilePath).Name,
                RelativePath = _relativePath,
                Uploaded = false,
                ZippedName = zipPath
            };

            _componentInfo.AddComponentFile(_componentFileInfo);

            // Saved under the temp folder in a subfolder named after the component, so the list
            // now includes the integration file.
            string pathSalvarList = Path.Combine(BASETEMPFOLDER, _componentInfo.Name, "ControlList.xml");
            XmlObjectSerializer<ComponentFilesList>.Save(_componentInfo, pathSalvarList);

            // Only the XML is deleted. The zip stays for UploadIntegrationFile.
            DeleteIntegrationFile(_wildcardFilePath);
        }

        public void UploadIntegrationFile()
        {
            var sharedAccessSignatureResponse = SasTokenProvider.GetWriteContainerTokenAsync(CONTAINERLIST, _serialNumber, _componentId).GetAwaiter().GetResult();
            // Built with no worker, so UploadFile runs its retries without cancellation checks or
            // progress reports.
            UploadService uploadService = new UploadService(null, null, null, _serialNumber, _componentId);
            // Requires CopyIntegrationFile to have run first, or _componentFileInfo is null. The
            // returned success flag is checked.
            if (!uploadService.UploadFile(new UploaderItem() { Name = _componentFileInfo.ZippedName, Size = long.Parse(_componentFileInfo.Lenght), BlobName = _componentFileInfo.MD5, Uploaded = false, BasePath = _componentInfo.BasePath, Container = CONTAINERLIST, RelativePath = _componentFileInfo.RelativePath }, sharedAccessSignatureResponse))
            {
                throw new IOException("The integration file could not be uploaded.");
            }
        }

        #endregion Public Methods

        #region Private Methods

        private void CreateIntegrationFile()
        {
            if (!Directory.Exists(_wildcardPath))
            {
                Directory.CreateDirectory(_wildcardPath);
            }

            // Overwrites any existing file with a CONFIGURATION root holding ISWILDCARDPRODUCT set
            // to 1.
            XElement integrationClient = new XElement("CONFIGURATION", new XElement("ISWILDCARDPRODUCT", 1));
            integrationClient.Save(_wildcardFilePath);
        }

        private void DeleteIntegrationFile(string filePath)
        {
            File.Delete(filePath);
        }

        #endregion Private Methods
    }
}
