namespace Zentato.Publisher.Model.Exceptions
{
    /// <summary>
    /// Four failure reasons for publication library requests, numbered 0 to 3 in declaration order.
    /// </summary>
    public enum PublicationLibraryErrors
    {
        InvalidPublicationLibraryRequest,

        InvalidPublicationLibraryId,
        
        PublicationLibraryNotFound,
        
        InvalidPublicationLibrary
    }
}
