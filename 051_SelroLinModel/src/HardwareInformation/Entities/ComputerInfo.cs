/*
 * Carries a machine's hostname, serial number, manufacturer and model under fixed camelCase JSON
 * keys. The values are set only by the constructor, whose parameter names match those keys, so
 * Json.NET can rebuild an instance through it.
 */
using Newtonsoft.Json;

namespace SelroLin.Model.HardwareInformation.Entities
{
    public class ComputerInfo
    {
        [JsonProperty("hostname")]
        public string Hostname { get; private set; }

        [JsonProperty("serialNumber")]
        public string SerialNumber { get; private set; }

        [JsonProperty("manufacturer")]
        public string Manufacturer { get; private set; }

        [JsonProperty("model")]
        public string Model { get; private set; }

        public ComputerInfo(string hostname, string serialNumber, string manufacturer, string model)
        {
            Hostname = hostname;
            SerialNumber = serialNumber;
            Manufacturer = manufacturer;
            Model = model;
        }
    }
}
