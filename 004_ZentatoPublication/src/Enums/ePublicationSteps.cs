/*
 * Enumerates the publication stages reported as progress.
 */
namespace Zentato.Publication.Enums
{
    /// <summary>
    /// Represents the publication current step.
    /// </summary>
    public enum ePublicationSteps
    {
        /// <summary>
        /// Values are implicit, CheckingFiles = 0 through ProcessingFiles = 12, so reordering or
        /// inserting members changes each later number.
        /// </summary>
        CheckingFiles,
        CopyingFiles,
        UploadingFiles,
        ConnectingOnServices,
        SavingCopy,
        Packing,
        Finalizing,
        PreparingFiles,
        Starting,
        CleanTempFolder,
        DownloadingComponents,
        CheckingUploadedFiles,
        ProcessingFiles
    }
}
