/*
 * Response data for one publication compatibility: the compatible component id, its type id and a
 * version string.
 */
namespace SelroLin.Model.Publications.DTOs
{
    public class PublicationCompatibilityGetResponse
    {
        public int CompatibleComponentId { get; set; }
        public int ComptabileComponentTypeId { get; set; }
        public string CompatibilityVersion { get; set; }

        public PublicationCompatibilityGetResponse() { }
    }
}
