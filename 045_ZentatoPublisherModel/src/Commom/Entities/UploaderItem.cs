/*
 * Describes one file for upload: its local location, the blob and container it maps to, and
 * whether it has been uploaded. Both constructors build FullPath from BasePath, RelativePath and
 * Name and copy BlobName into MD5. Only Uploaded can change after construction, through
 * SetUploaded.
 */
using System.IO;

namespace Zentato.Publisher.Model.Commom.Entities
{
    public class UploaderItem
    {
        #region Properties

        public string Name { get; }

        public string BlobName { get; }

        public string BasePath { get; }

        public string RelativePath { get; }

        public string MD5 { get; }

        public string FullPath { get; }

        public string Container { get; }

        public long Size { get; }

        public bool Uploaded { get; private set; }

        #endregion

        #region Constructors

        public UploaderItem(string name, long size, string blobName, bool uploaded, string basePath, string container,
            string relativePath)
        {
            Name = name;
            BlobName = blobName;
            BasePath = basePath;
            RelativePath = relativePath;
            Container = container;
            Size = size;
            Uploaded = uploaded;
            // MD5 has no input of its own; it always equals BlobName.
            MD5 = BlobName;

            // A null or empty RelativePath is skipped: with BasePath "C:\pub", RelativePath "bin"
            // and Name "a.dll" the result is C:\pub\bin\a.dll, and with no RelativePath it is
            // C:\pub\a.dll.
            if (string.IsNullOrEmpty(RelativePath))
                FullPath = Path.Combine(BasePath, Name);
            else
                FullPath = Path.Combine(BasePath, RelativePath, Name);
        }

        /// <summary>
        /// This overload takes no size or upload state, so Size stays 0 and Uploaded stays false.
        /// </summary>
        public UploaderItem(string container, string blobName, string name, string basePath, string relativePath)
        {
            Name = name;
            BlobName = blobName;
            BasePath = basePath;
            RelativePath = relativePath;
            MD5 = BlobName;
            Container = container;

            if (string.IsNullOrEmpty(RelativePath))
                FullPath = Path.Combine(BasePath, Name);
            else
                FullPath = Path.Combine(BasePath, RelativePath, Name);
        }

        #endregion

        #region Setters

        public void SetUploaded(bool uploaded)
        {
            Uploaded = uploaded;
        }

        #endregion
    }
}
