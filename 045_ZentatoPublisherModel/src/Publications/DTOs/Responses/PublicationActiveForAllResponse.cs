/*
 * Holds an optional PublicationErrors value and a nullable HasForAll flag; both default to null
 * and stay publicly settable after construction.
 */
using Zentato.Publisher.Model.Exceptions;

namespace Zentato.Publisher.Model.Publications.DTOs.Responses
{
    public class PublicationActiveForAllResponse
    {
        public PublicationErrors? Errors { get; set; }

        public bool? HasForAll { get; set; }

        public PublicationActiveForAllResponse(PublicationErrors? publicationErrors = null, bool? hasForAll = null)
        {
            this.Errors = publicationErrors;
            this.HasForAll = hasForAll;
        }
    }
}
