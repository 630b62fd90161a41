/*
 * Bundles a serial number and product code with a Hardware snapshot into one request. The
 * constructor only copies its arguments, and the public setters let callers replace any of them
 * later.
 */
using SelroLin.Model.HardwareInformation.Entities;

namespace SelroLin.Model.HardwareInformation.DTOs
{
    public class PostHardwareInformationRequest
    {
        public string SerialNumber { get; set; }
        public string ProductCode { get; set; }
        public Hardware Hardware { get; set; }

        public PostHardwareInformationRequest(string serialNumber, string productCode, Hardware hardware)
        {
            SerialNumber = serialNumber;
            ProductCode = productCode;
            Hardware = hardware;
        }
    }
}
