/*
 * Pairs a source URL with its destination for one upload.
 */
namespace Zentato.Publication.Entities
{
    public class UploadInfo
    {
        public string SourceUrl { get; set; }
        public string Destination { get; set; }
    }
}
