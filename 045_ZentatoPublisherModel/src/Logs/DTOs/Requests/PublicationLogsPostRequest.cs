/*
 * Batch body for posting publication logs: an outer wrapper holds a sequence of per-entry
 * requests, and each entry has a publication id, type text, time, description and user name.
 */
using System.Collections.Generic;

namespace Zentato.Publisher.Model.Logs.DTOs.Requests
{
    public class PublicationLogsPostRequest
    {
        public IEnumerable<PublicationLogPostRequest> Logs { get; private set; }

        /// <summary>
        /// Stores the given sequence itself, so a lazily evaluated query is run again each time
        /// Logs is enumerated.
        /// </summary>
        public PublicationLogsPostRequest(IEnumerable<PublicationLogPostRequest> publicationLogsPostRequest)
        {
            this.Logs = publicationLogsPostRequest;
        }
    }

    public class PublicationLogPostRequest
    {
        public int PublicationId { get; private set; }

        /// <summary>
        /// Plain text here, whereas PublicationLog parses its type into an enum.
        /// </summary>
        public string Type { get; private set; }

        public System.DateTime CreationDate { get; private set; }

        public string Description { get; private set; }

        public string UserName { get; private set; }

        public PublicationLogPostRequest(int publicationId, string type, System.DateTime creationDate, string description, string userName)
        {
            PublicationId = publicationId;

            Type = type;

            CreationDate = creationDate;

            Description = description;

            UserName = userName;
        }
    }
}
