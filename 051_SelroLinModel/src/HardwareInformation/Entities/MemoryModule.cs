/*
 * Describes one installed memory module under fixed camelCase JSON keys, and
 * SaveHardwareInformationRequest lists these under memoryModules. All values come from the
 * constructor, whose parameter names match the keys.
 */
using Newtonsoft.Json;

namespace SelroLin.Model.HardwareInformation.Entities
{
    public class MemoryModule
    {
        [JsonProperty("slot")]
        public string Slot { get; private set; }

        [JsonProperty("manufacturer")]
        public string Manufacturer { get; private set; }

        /// <summary>
        /// Capacity is a double in gigabytes, so a fractional value such as 0.5 is kept, while
        /// SpeedMhz below is a whole number.
        /// </summary>
        [JsonProperty("capacityGb")]
        public double CapacityGb { get; private set; }

        [JsonProperty("type")]
        public string Type { get; private set; }

        [JsonProperty("speedMhz")]
        public int SpeedMhz { get; private set; }

        [JsonProperty("serialNumber")]
        public string SerialNumber { get; private set; }

        public MemoryModule(string slot, string manufacturer, double capacityGb, string type, int speedMhz, string serialNumber)
        {
            Slot = slot;
            Manufacturer = manufacturer;
            CapacityGb = capacityGb;
            Type = type;
            SpeedMhz = speedMhz;
            SerialNumber = serialNumber;
        }
    }
}
