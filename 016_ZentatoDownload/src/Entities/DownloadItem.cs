/*
 * Models one file from a publication's list. DownloadItem holds the listed data and the download
 * state. DownloadFile derives the item's local path and name parts from a root directory, reading
 * the item's RelativePath and Name on each access, so later edits to the item show up in those
 * parts.
 */
using SelroLin.Components.Helpers;
using System;
using System.IO;

namespace Zentato.Download.Entities
{
    public class DownloadFile
    {
        string _rootDirectory;
        DownloadItem _downloaderItem;

        public string FilePath
        {
            get
            {
                return PathHelper.CombineUrl(_rootDirectory, _downloaderItem.RelativePath, _downloaderItem.Name);
            }
        }

        public string Extension
        {
            get
            {
                // Each of these properties recomputes FilePath rather than storing it.
                return System.IO.Path.GetExtension(FilePath);
            }
        }

        public string FileName
        {
            get
            {
                return System.IO.Path.GetFileName(FilePath);
            }
        }

        public string FileNameWithoutExtension
        {
            get
            {
                return System.IO.Path.GetFileNameWithoutExtension(FilePath);
            }
        }

        public DownloadFile(string rootDirectory, DownloadItem downloaderItem)
        {
            _rootDirectory = rootDirectory;
            _downloaderItem = downloaderItem;
        }
    }

    public class DownloadItem
    {
        public string BaseUrl { get; set; }
        public string RelativeUrl { get; set; }
        public string MD5 { get; set; }
        public string Url
        {
            get
            {
                // The download URL ends in the MD5 instead of the file name, so items with equal
                // MD5 share one URL.
                return PathHelper.CombineUrl(BaseUrl, RelativeUrl, MD5);
            }
        }
        public string Name { get; set; }
        public string ZipName { get; set; }
        public String RelativePath { get; set; }
        public Int64 Size { get; set; }
        public bool Downloaded { get; set; }
        public DownloadFile File { get; set; }
    }
}
