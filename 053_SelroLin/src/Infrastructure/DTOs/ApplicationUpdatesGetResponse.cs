/*
 * Carries the raw update-check answer: whether a newer version exists and where its package file
 * is.
 */
namespace SelroLin.Infrastructure.DTOs
{
    public class ApplicationUpdatesGetResponse
    {
        public bool HasNewVersion { get; set; }

        public string FileUri { get; set; }
    }
}
