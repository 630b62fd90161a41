/*
 * Writes an XML file flagging a wildcard product under Program/Config/Integration in the
 * component's base path, zips it and adds it to the component list as a file to update. The list
 * is then saved as ControlList.xml under the temp Publisher folder, and the XML is deleted.
 * UploadIntegrationFile sends the zip using the ComponentFile built by CopyIntegrationFile, so it
 * must be called afterwards.
 */
using SymeZa.MD5;
using Symeza.DataAccess.Infrastructure;
using System.Xml.Linq;
using Zentato.Publication.Entities;
using System.IO;
using Zentato.Upload;
using Zentato.Upload.Entities;

namespace Zentato.Publication
{
    public class WildcardService
    {
        #region Atributos
        public static string BASETEMPFOLDER = Path.Combine(Path.GetTempPath(), "Publisher");
        private const string WILDCARDNAME = "Publisher.xml";
        private const string CONTAINERLIST = "files";

        private ComponentFilesList _componentInfo;
        private string _wildcardPath;
        private string _relativePath;

        private ComponentFile _componentFileInfo;

        private string _wildcardFilePath { get { return Path.Combine(_wildcardPath, WILDCARDNAME); } }

        #endregion

        #region Construtor
        public WildcardService(ComponentFilesList componentInfo)
        {
            _componentInfo = componentInfo;
            _relativePath = Path.Combine("Program", "Config", "Integration");
            _wildcardPath = Path.Combine(componentInfo.BasePath, _relativePath);
        }
        #endregion

        #region Metodos públicos

        public void CopyIntegrationFile()
        {
            CreateIntegrationFile();

            var filePathZip = _wildcardFilePath + ".zip";
            var zippedName = WILDCARDNAME + ".zip";
            // Computed while the XML still exists; it becomes both the MD5 and the blob name of
            // the upload.
            var md5 = MD5.CalcularStringMD5(_wildcardFilePath);

            // Removes a zip left by an earlier run before compressing again.
            if (File.Exists(filePathZip))
                File.Delete(filePathZip);
            SymeZa.Zip.Compactar(_wildcardFilePath, filePathZip);

            // Length and Name describe the unzipped XML, while the upload names the zip.
            var lenght = new FileInfo(_wildcardFilePath).Length.ToString();

            _componentFileInfo = new ComponentFile
            {
                FileIsToUpdate = true,
                Lenght = lenght,
                MD5 = md5,
                Name = new FileInfo(_wildcardFilePath).Name,
                RelativePath = _relativePath,
                Uploaded = false,
                ZippedName = zippedName
            };

            _componentInfo.AddComponentFile(_componentFileInfo);

            // The saved list already contains the new integration entry.
            var fileDest = Path.Combine(BASETEMPFOLDER, _componentInfo.Name, @"ControlList.xml");
            XmlObjectSerializer<ComponentFilesList>.Save(_componentInfo, fileDest);

            // Only the XML is removed; the zip stays for UploadIntegrationFile.
            DeleteIntegrationFile(_wildcardFilePath);
        }

        public void UploadIntegrationFile()
        {
            // Unlike the package items, this one is named after the zip and keeps its relative
            // path.
            var uploaderItem = new UploaderItem
            {
                Name = _componentFileInfo.ZippedName,
                Size = long.Parse(_componentFileInfo.Lenght),
                BlobName = _componentFileInfo.MD5,
                Uploaded = false,
                BasePath = _componentInfo.BasePath,
                Container = CONTAINERLIST,
                RelativePath = _componentFileInfo.RelativePath
            };

            // No outer worker, event args or progress object is passed for this single upload.
            var uploadService = new UploadService(null, null, null);
            uploadService.UploadFile(uploaderItem);
        }
        #endregion

        #region Metodos privados
        private void CreateIntegrationFile()
        {
            if (!Directory.Exists(_wildcardPath)) Directory.CreateDirectory(_wildcardPath);

            // The content is a CONFIGURATION root holding ISWILDCARDPRODUCT set to 1, and any
            // existing file at the path is overwritten.
            var integrationFile = new XElement("CONFIGURATION", new XElement("ISWILDCARDPRODUCT", 1));
            integrationFile.Save(_wildcardFilePath);
        }

        private void DeleteIntegrationFile(string filePath)
        {
            File.Delete(filePath);
        }

        #endregion
    }
}
