/*
 * Steps an update run can report. The explicit values do not follow declaration order:
 * MountingList is 6, while DownloadingComponentList, PackageLoaded and DownloadingPackage are 3, 4
 * and 5. Each unvalued member after ComparingFiles (7) counts up from there, so DownloadingFiles
 * is 8.
 */
namespace SelroLin.Components.Enums
{
    public enum eUpdateActions
    {
        GeneralProcess,
        Connecting,
        Authenticating,
        MountingList = 6,
        DownloadingComponentList = 3,
        DownloadingPackage = 5,
        PackageLoaded = 4,
        ComparingFiles = 7,
        DownloadingFiles,
        DownloadingFile,
        Unpacking,
        CopyingFiles,
        DeletingFiles,
        ReusingFiles,
        ForceUpdate,
        AutoUpdate,
        StartInstallation,
        StartDecryptography,
        FinishDecryptography,
        FinishInstallation,
        StartCopy,
        FinishCopy,
        UpdateCancelled,
        UpdateFinished,
        Deactivation,
        StartUpdate,
        StartUpdateRevision,
        FinishUpdateRevision,
        UpdateRevision,
        CreatingPluginsControl,
        SendingHardwareInformation
    }
    
}
