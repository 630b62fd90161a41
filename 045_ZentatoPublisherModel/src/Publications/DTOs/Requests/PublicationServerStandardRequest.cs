/*
 * Mutable request pairing a publication id with a serial number and component id; the constructor
 * only assigns, and any property can be changed afterwards.
 */
namespace Zentato.Publisher.Model.Publications.DTOs.Requests
{
    public class PublicationServerStandardRequest
    {
        public int PublicationId { get; set; }

        public string SerialNumber { get; set; }

        public int ComponentId { get; set; }

        public PublicationServerStandardRequest(int publicationId, string serialNumber, int componentId)
        {
            PublicationId = publicationId;
            SerialNumber = serialNumber;
            ComponentId = componentId;
        }

    }
}
