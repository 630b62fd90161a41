/*
 * Wraps a list of PublicationGetResponse items with one optional PublicationErrors value. Both
 * default to null, so omitting them gives null for each, and each item can also carry its own
 * error.
 */
using Zentato.Publisher.Model.Exceptions;
using System.Collections.Generic;

namespace Zentato.Publisher.Model.Publications.DTOs.Responses
{
    public class PublicationsGetResponse
    {
        public PublicationErrors? PublicationErrors { get; private set; }

        public IEnumerable<PublicationGetResponse> PublicationGetResponse { get; private set; }

        public PublicationsGetResponse(PublicationErrors? publicationErrors = null, IEnumerable<PublicationGetResponse> publicationGetResponse = null)
        {
            PublicationErrors = publicationErrors;
            this.PublicationGetResponse = publicationGetResponse;
        }
    }
}
