/*
 * Wraps a batch of PublicationLogPostResponse items with one optional overall
 * PublicationLogsErrors value. Both default to null, so the item list is null, not empty, when
 * none is passed.
 */
using Zentato.Publisher.Model.Exceptions;
using System.Collections.Generic;

namespace Zentato.Publisher.Model.PublicationLogs.DTOs.Responses
{
    public class PublicationLogsPostResponse
    {
        public PublicationLogsErrors? PublicationLogsErrors { get; private set; }

        public IEnumerable<PublicationLogPostResponse> PublicationLogPostResponses { get; private set; }

        public PublicationLogsPostResponse(PublicationLogsErrors? publicationLogsErrors = null, IEnumerable<PublicationLogPostResponse> publicationLogPostResponses = null)
        {
            PublicationLogsErrors = publicationLogsErrors;
            PublicationLogPostResponses = publicationLogPostResponses;
        }
    }
}
