/*
 * Immutable request data for update validation, holding only a serial number.
 */
namespace SelroLin.Model.Results.DTOs
{
    public sealed class UpdateValidationRequest
    {
        public string SerialNumber { get; }

        public UpdateValidationRequest(string serialNumber)
        {
            SerialNumber = serialNumber;
        }
    }
}
