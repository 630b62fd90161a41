/*
 * Describes one file to download, with its URLs, checksum, name, target path and size, plus a
 * Downloaded flag and a DownloadFile that are attached later through setters.
 */
namespace SelroLin.Model.Download.Entities

{
    public class DownloadItem

    {

        public string BaseUrl { get; private set; }

        public string RelativeUrl { get; private set; }

        public string MD5 { get; private set; }

        /// <summary>
        /// Kept exactly as passed to the constructor and not rebuilt when SetBaseUrl or
        /// SetRelativeUrl change the parts.
        /// </summary>
        public string Url { get; private set; }

        public string Name { get; private set; }

        public string ZipName { get; private set; }

        public string RelativePath { get; private set; }

        public long Size { get; private set; }


        public bool Downloaded { get; private set; }


        public DownloadFile File { get; private set; }

        /// <summary>
        /// Sets every value except ZipName, Downloaded and File, so a new item reads as not
        /// downloaded with no file attached.
        /// </summary>
        public DownloadItem(string baseUrl, string relativeUrl, string md5, string name, string relativePath, long size, string url)

        {

            BaseUrl = baseUrl;

            RelativeUrl = relativeUrl;

            MD5 = md5;

            Name = name;

            RelativePath = relativePath;

            Size = size;

            Url = url;


        }



        public void SetDownloaded(bool downloaded)

        {

            Downloaded = downloaded;

        }



        public void SetFile(DownloadFile file)

        {

            File = file;

        }



        public void SetBaseUrl(string baseUrl)

        {

            BaseUrl = baseUrl;

        }



        public void SetRelativeUrl(string relativeUrl)

        {

            RelativeUrl = relativeUrl;

        }

    }

}
