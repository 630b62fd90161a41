/*
 * Pairs a local root directory with a download item and derives the target path and its name parts
 * by combining the root, the item's RelativePath and its Name.
 */
using SelroLin.Components.Helpers;
using System.IO;

namespace Zentato.Publication.Entities.Download
{
    public class DownloadFile
    {
        private string _rootDirectory;
        private DownloadItem _downloaderItem;

        /// <summary>
        /// Computed on every read, so later changes to the item show up here and in the three
        /// properties below.
        /// </summary>
        public string FilePath { get { return PathHelper.CombineUrl(_rootDirectory, _downloaderItem.RelativePath, _downloaderItem.Name); } }
        public string Extension { get { return Path.GetExtension(FilePath); } }
        public string FileName { get { return Path.GetFileName(FilePath); } }
        public string FileNameWithoutExtension { get { return Path.GetFileNameWithoutExtension(FilePath); } }

        public DownloadFile(string rootDirectory, DownloadItem downloaderItem)
        {
            _rootDirectory = rootDirectory;
            _downloaderItem = downloaderItem;
        }
    }
}
