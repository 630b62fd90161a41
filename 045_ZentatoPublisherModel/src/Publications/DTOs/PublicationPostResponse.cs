/*
 * Post response that holds only a publication id.
 */
namespace Zentato.Publisher.Model.Publications.DTOs
{
    public class PublicationPostResponse
    {
        public int PublicationId { get; set; }
    }
}
