/*
 * Describes one downloadable file and its local state. Its URL joins BaseUrl, RelativeUrl and the
 * MD5 value, so MD5 is the last URL segment.
 */
using SelroLin.Components.Helpers;

namespace Zentato.Publication.Entities.Download
{
    public class DownloadItem
    {
        public string BaseUrl { get; set; }
        public string RelativeUrl { get; set; }
        public string MD5 { get; set; }
        public string Url { get { return PathHelper.CombineUrl(BaseUrl, RelativeUrl, MD5); } }
        public string Name { get; set; }
        public string ZipName { get; set; }
        public string RelativePath { get; set; }
        public long Size { get; set; }
        public bool Downloaded { get; set; }
        public DownloadFile File { get; set; }
    }
}
