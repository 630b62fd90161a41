/*
 * Response data for a publication, carrying only its active flag.
 */
namespace SelroLin.Model.Publications.DTOs
{
    public class PublicationGetResponse
    {
        public bool Active { get; set; }

        public PublicationGetResponse() { }
    }
}
