/*
 * Immutable request data for license validation, holding a serial number, product code and library
 * id that the constructor sets once, without checks.
 */
namespace SelroLin.Model.Results.DTOs
{
    public sealed class LicenseValidationRequest
    {
        public string SerialNumber { get; }
        public string ProductCode { get; }
        public string LibraryId { get; }

        public LicenseValidationRequest(string serialNumber, string productCode, string libraryId)
        {
            SerialNumber = serialNumber;
            ProductCode = productCode;
            LibraryId = libraryId;
        }
    }
}
