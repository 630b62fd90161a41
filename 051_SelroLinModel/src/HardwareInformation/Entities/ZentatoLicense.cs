/*
 * Holds a licence's serial number, product code and activation code under camelCase JSON keys, set
 * only through the constructor. SaveHardwareInformationRequest sends it under zentatoLicense.
 */
using Newtonsoft.Json;

namespace SelroLin.Model.HardwareInformation.Entities
{
    public class ZentatoLicense
    {
        [JsonProperty("serialNumber")]
        public string SerialNumber { get; private set; }

        [JsonProperty("productCode")]
        public string ProductCode { get; private set; }

        [JsonProperty("activationCode")]
        public string ActivationCode { get; private set; }

        public ZentatoLicense(string serialNumber, string productCode, string activationCode)
        {
            SerialNumber = serialNumber;
            ProductCode = productCode;
            ActivationCode = activationCode;
        }
    }
}
