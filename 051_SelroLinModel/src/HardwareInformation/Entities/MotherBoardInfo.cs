/*
 * Describes a motherboard under fixed camelCase JSON keys, adding model and chipset to what
 * MotherBoard holds. The values are set only through the constructor, whose parameter names match
 * the keys.
 */
using Newtonsoft.Json;

namespace SelroLin.Model.HardwareInformation.Entities
{
    public class MotherBoardInfo
    {
        [JsonProperty("manufacturer")]
        public string Manufacturer { get; private set; }

        [JsonProperty("model")]
        public string Model { get; private set; }

        [JsonProperty("chipset")]
        public string Chipset { get; private set; }

        [JsonProperty("serialNumber")]
        public string SerialNumber { get; private set; }

        public MotherBoardInfo(string manufacturer, string model, string chipset, string serialNumber)
        {
            Manufacturer = manufacturer;
            Model = model;
            Chipset = chipset;
            SerialNumber = serialNumber;
        }
    }
}
