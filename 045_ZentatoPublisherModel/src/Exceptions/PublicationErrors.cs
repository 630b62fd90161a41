namespace Zentato.Publisher.Model.Exceptions
{
    /// <summary>
    /// Failure reasons for publication requests: invalid ids, dates, versions, counts and storage
    /// paths, plus errors from posting, putting, deleting, activating, backing up and restoring.
    /// Members are numbered implicitly from 0 to 30 in declaration order.
    /// </summary>
    public enum PublicationErrors
    {
        InvalidPublicationRequest,

        InvalidPublicationId,

        PublicationNotFound,

        InvalidComponentId,

        InvalidAnnotation,

        InvalidContentPublicationKey,

        InvalidPublicationPostRequest,

        BackupError,

        RestoreBackupError,

        InvalidServerId,

        InvalidPublicationActivationRequest,

        NoValidCriteria,

        InvalidPublicationDeactivationRequest,

        ErrorActivatingPublication,

        ErrorDeactivatingPublication,

        InvalidPublicationDate,

        InvalidPublicationStorageUri,

        InvalidPublicationVersion,

        InvalidYear,

        InvalidSerialNumber,

        /// <summary>
        /// InvalidRequest is 20 here, whereas in most of the other error enums a general
        /// InvalidRequest comes first with value 0.
        /// </summary>
        InvalidRequest,

        ErrorPuttingPublication,

        ErrorPostingPublication,

        ErrorPostingPublicationServer,

        ErrorDeletingPublication,

        InvalidPublicationCount,

        InvalidActive,

        InvalidDeleted,

        InvalidStorageUri,

        InvalidStorageRelativeFilesPath,

        InvalidFinished
    }
}
