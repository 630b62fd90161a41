/*
 * Publication progress steps, numbered implicitly in declaration order: CheckingFiles is 0,
 * Starting is 8 and Services is 16.
 */
namespace Zentato.Publisher.Model.Commom.Enums
{
    public enum ePublicationSteps
    {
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
        ProcessingFiles,
        Checking,
        Copy,
        Upload,
        Services
    }
}
