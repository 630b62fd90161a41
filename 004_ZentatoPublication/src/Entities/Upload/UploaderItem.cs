/*
 * Describes one local file to upload and its target. FullPath is built from BasePath, the optional
 * RelativePath and Name, and the blob name also serves as the MD5 value.
 */
using System;
using System.IO;

namespace Zentato.Publication.Entities.Upload
{
    public class UploaderItem
    {
        public string Name { get; set; }
        public string BlobName { get; set; }
        public string BasePath { get; set; }
        public string RelativePath { get; set; }
        /// <summary>
        /// Returns BlobName, so it is empty until BlobName is set.
        /// </summary>
        public string MD5 { get { return BlobName; } }
        public string FullPath
        {
            get
            {
                // Reading FullPath without a BasePath throws.
                if (string.IsNullOrEmpty(BasePath))
                {
                    throw new ArgumentNullException("BasePath must not be null");
                }
                if (string.IsNullOrEmpty(RelativePath))
                {
                    // For example, BasePath "C:\src" and Name "a.dll" give "C:\src\a.dll".
                    return Path.Combine(BasePath, Name);
                }
                return Path.Combine(BasePath, RelativePath, Name);
            }
        }
        public string Container { get; set; }
        public long Size { get; set; }
        public bool Uploaded { get; set; }
    }
}
