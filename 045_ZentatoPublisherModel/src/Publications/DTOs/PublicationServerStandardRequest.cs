/*
 * Holds a publication id, a serial number and a component id, all set through the constructor;
 * unlike PublicationStandardRequest, it has no JSON attributes.
 */
namespace Zentato.Publisher.Model.Publications.DTOs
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
