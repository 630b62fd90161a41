/*
 * Request holding only a publication id, fixed by the constructor because the setter is private.
 */
namespace Zentato.Publisher.Model.PublicationServers.DTOs.Requests
{
    public class PublicationServersPostRequest
    {
        public int PublicationId { get; private set; }

        public PublicationServersPostRequest(int publicationId)
        {
            PublicationId = publicationId;
        }
    }
}
