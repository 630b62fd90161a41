namespace SelroLin.Components.Enums
{
    /// <summary>
    /// Numbering starts at 1, so 0 is not a member. Adding a member anywhere but the end shifts the
    /// values of those after it.
    /// </summary>
    public enum eLogDataType
    {
        NotRegistredEnum = 1,
        MachineName,
        DomainName,
        WinUserName,
        OSVersion,
        LocalDate,
        ServerDate,
        FrameworkVersion,
        AccountId,
        UserId,
        SerialNumber,
        ZentatoVersion,
        UserEmail,
        StartPublication,
        EndPublication,
        StartUpload,
        EndUpload,
        TotalFilesUploaded,
        TotalKbUploaded,
        TotalFilesCopied,
        TotalKbCopied,
        Activation,
        Inactivation,
        Delete,
        UpdateVersion,
        PublisherVersion,
        DownloaderVersion,
        ProductId,
        PublicationId,
        ComponentId,
        StackTrace,
        ErrorMessage,
        Details,
        LastUpdate,
        ProductKey,
        UpdateInterval,
        ZentatoLocalFolder,
        Ip,
        InternalIp,
        PublicationStart,
        FilesIncluded,
        SizeFile,
        UploadStart,
        UploadEnd,
        FilesSent,
        SizeFileSent,
        ErrorString
    }
}
