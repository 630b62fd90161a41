/*
 * Immutable sealed request carrying serial number, component id and product id, all as strings, so
 * the ids arrive unparsed and no format is checked here.
 */
namespace Zentato.Publisher.Model.Results.DTOs
{
    public sealed class PublisherValidationRequest
    {
        public string SerialNumber { get; }

        public string ComponentId { get; }

        public string ProductId { get; }

        public PublisherValidationRequest(string serialNumber, string componentId, string productId)
        {
            SerialNumber = serialNumber;
            ComponentId = componentId;
            ProductId = productId;
        }
    }
}
