/*
 * Returns a count as a nullable long with an optional PublicationErrors value. Both default to
 * null, so an error-only response carries no count rather than zero.
 */
using Zentato.Publisher.Model.Exceptions;

namespace Zentato.Publisher.Model.Publications.DTOs.Responses
{
    public class PublicationCountGetResponse
    {
        public PublicationErrors? PublicationErrors { get; private set; }

        public long? Count { get; private set; }

        public PublicationCountGetResponse(PublicationErrors? publicationErrors = null, long? count = null)
        {
            this.PublicationErrors = publicationErrors;
            this.Count = count;
        }
    }
}
