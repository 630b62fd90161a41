/*
 * Pairs a source URL with its destination for one download.
 */
namespace Zentato.Publication.Entities.Download
{
    public struct DownloadInfo
    {
        public string SourceUrl { get; set; }
        public string Destination { get; set; }
    }
}
