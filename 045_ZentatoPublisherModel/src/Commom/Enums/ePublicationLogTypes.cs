/*
 * Publication log event kinds, numbered implicitly from 0, so inserting a member shifts every
 * later value.
 */
namespace Zentato.Publisher.Model.Commom.Enums
{
    public enum ePublicationLogTypes
    {
        PublicationStarted,

        PublicationFinished,

        Activated,

        Deactivated,

        MachineName,

        WinUserName,

        SerialNumber,

        UploadedFiles,

        Deleted,

        Backup,

        BackupRestored
    }
}
