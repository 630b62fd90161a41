namespace Zentato.Publisher.Model.Exceptions
{
    /// <summary>
    /// Failure reasons for publication server requests, numbered implicitly from 0; here
    /// InvalidSerialNumber is 0 and InvalidRequest is 3.
    /// </summary>
    public enum PublicationServersErrors
    {
        InvalidSerialNumber,
        
        InvalidPublicationId,
        
        InvalidComponentId,
        
        InvalidRequest,
        
        InvalidServerId,
        
        PublicationServerNotFound,
        
        InvalidPublicationServer,
        
        InvalidServerSyncDate
    }
}
