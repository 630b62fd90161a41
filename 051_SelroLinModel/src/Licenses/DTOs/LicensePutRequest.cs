/*
 * Request body carrying only a serial number, serialized under the key serialNumber.
 */
using Newtonsoft.Json;

namespace SelroLin.Model.Licenses.DTOs
{
    public class LicensePutRequest
    {
        [JsonProperty("serialNumber")]
        public string SerialNumber { get; set; }
    }
}
