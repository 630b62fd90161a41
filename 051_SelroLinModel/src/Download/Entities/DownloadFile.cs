/*
 * Describes one file that belongs to a DownloadItem. The constructor derives the extension and
 * name parts from the full path once, and no shown code sets them again afterwards.
 */
using System.IO;

namespace SelroLin.Model.Download.Entities
{
    public class DownloadFile
    {
        public string FilePath { get; private set; }
        public string Extension { get; private set; }
        public string FileName { get; private set; }
        public string FileNameWithoutExtension { get; private set; }
        public string RootDirectory { get; private set; }
        public DownloadItem DownloadItem { get; private set; }

        public DownloadFile(string rootDirectory, string filePath, DownloadItem downloadItem)
        {
            RootDirectory = rootDirectory;
            FilePath = filePath;
            DownloadItem = downloadItem;
            // For a path ending in report.pdf this gives Extension ".pdf" with the dot, FileName
            // "report.pdf" and FileNameWithoutExtension "report".
            Extension = Path.GetExtension(FilePath);
            FileName = Path.GetFileName(FilePath);
            FileNameWithoutExtension = Path.GetFileNameWithoutExtension(FilePath);
        }
    }
}
