/*
 * Describes one posted publication log entry: an optional PublicationLogsErrors value, the log and
 * publication ids, creation date, user name, log type and description. Every argument defaults to
 * null and setters are private, so a caller can pass only the error or only the fields it has, and
 * the rest stay null. PublicationLogsPostResponse groups several of these.
 */
using Zentato.Publisher.Model.Exceptions;
using System;

namespace Zentato.Publisher.Model.PublicationLogs.DTOs.Responses
{
    public class PublicationLogPostResponse
    {
        public PublicationLogsErrors? PublicationLogErrors { get; private set; }

        public int? PublicationLogId { get; private set; }

        public int? PublicationId { get; private set; }

        public DateTime? CreationDate { get; private set; }

        public string UserName { get; private set; }

        public string LogType { get; private set; }

        public string Description { get; private set; }

        public PublicationLogPostResponse(PublicationLogsErrors? publicationLogErrors = null, int? publicationLogId = null, int? publicationId = null, DateTime? creationDate = null, string userName = null, string logType = null, string description = null)
        {
            PublicationLogErrors = publicationLogErrors;
            PublicationLogId = publicationLogId;
            PublicationId = publicationId;
            CreationDate = creationDate;
            UserName = userName;
            LogType = logType;
            Description = description;
        }
    }
}
