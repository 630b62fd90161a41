/*
 * Empty request type: it has no properties and only a parameterless constructor.
 */
namespace Zentato.Publisher.Model.PublicationLogs.DTOs.Requests
{
    public class PublicationLogsPostRequest
    {
        public PublicationLogsPostRequest() { }
    }
}
