/*
 * Numbers the kinds of value a PublisherLog can carry, from machine and user details to
 * publication, upload and error data. Every member has an explicit value from 1 through 39 with no
 * gaps and no zero member, so a default-initialized variable matches no name.
 */
namespace Zentato.Publisher.Model.Commom.Enums
{
    public enum eLogDataType
    {
        NotRegistredEnum = 1,

        MachineName = 2,

        DomainName = 3,

        WinUserName = 4,

        OSVersion = 5,

        LocalDate = 6,

        ServerDate = 7,

        FrameworkVersion = 8,

        AccountId = 9,

        UserId = 10,

        SerialNumber = 11,

        ZentatoVersion = 12,

        UserEmail = 13,

        StartPublication = 14,

        EndPublication = 15,

        StartUpload = 16,

        EndUpload = 17,

        TotalFilesUploaded = 18,

        TotalKbUploaded = 19,

        TotalFilesCopied = 20,

        TotalKbCopied = 21,

        Activation = 22,

        Inactivation = 23,

        Delete = 24,

        UpdateVersion = 25,

        PublisherVersion = 26,

        DownloaderVersion = 27,

        ProductId = 28,

        PublicationId = 29,

        /// <summary>
        /// The explicit numbers keep each member's value fixed even if members are reordered.
        /// </summary>
        ComponentId = 30,
        StackTrace = 31,
        ErrorMessage = 32,
        Details = 33,
        LastUpdate = 34,
        ProductKey = 35,
        UpdateInterval = 36,
        ZentatoLocalFolder = 37,
        Ip = 38,
        InternalIp = 39
    }
}
