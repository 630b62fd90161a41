namespace Zentato.Publisher.Model.Exceptions
{
    /// <summary>
    /// Failure reasons for publication log requests and their validation, numbered implicitly from
    /// InvalidRequest at 0 to InvalidType at 9.
    /// </summary>
    public enum PublicationLogsErrors
    {
        InvalidRequest,

        InvalidPublicationId,

        PublicationLogNotFound,

        PublicationNotFound,

        InvalidPublicationLog,

        InvalidLogs,

        PublicationsCountDiffersFromPublicationIdsCount,

        InvalidCreationDate,

        InvalidLogType,

        InvalidType
    }
}
