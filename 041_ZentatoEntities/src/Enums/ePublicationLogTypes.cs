namespace Zentato.Entities.Enums
{
    /// <summary>
    /// Steps of a publication that PublicationLogsProvider records by name.
    /// </summary>
    public enum ePublicationLogTypes
    {
        PublicationStart,
        UploadEnd
    }
}
