/*
 * Describes one storage device under fixed camelCase JSON keys and is listed under storageDevices
 * in SaveHardwareInformationRequest. The constructor sets every value, and its parameter names
 * match the keys.
 */
using Newtonsoft.Json;

namespace SelroLin.Model.HardwareInformation.Entities
{
    public class StorageDevice
    {
        [JsonProperty("type")]
        public string Type { get; private set; }

        [JsonProperty("manufacturer")]
        public string Manufacturer { get; private set; }

        [JsonProperty("model")]
        public string Model { get; private set; }

        /// <summary>
        /// CapacityGb is a double, so fractional sizes are kept.
        /// </summary>
        [JsonProperty("capacityGb")]
        public double CapacityGb { get; private set; }

        [JsonProperty("serialNumber")]
        public string SerialNumber { get; private set; }

        public StorageDevice(string type, string manufacturer, string model, double capacityGb, string serialNumber)
        {
            Type = type;
            Manufacturer = manufacturer;
            Model = model;
            CapacityGb = capacityGb;
            SerialNumber = serialNumber;
        }
    }
}
