/*
 * Describes one graphics card under fixed camelCase JSON keys. All four values come from the
 * constructor, whose parameter names match the keys.
 */
using Newtonsoft.Json;

namespace SelroLin.Model.HardwareInformation.Entities
{
    public class GraphicsCard
    {
        [JsonProperty("name")]
        public string Name { get; private set; }

        [JsonProperty("manufacturer")]
        public string Manufacturer { get; private set; }

        /// <summary>
        /// VramGb is a double, so a fractional size such as 1.5 is kept rather than rounded.
        /// </summary>
        [JsonProperty("vramGb")]
        public double VramGb { get; private set; }

        [JsonProperty("driverVersion")]
        public string DriverVersion { get; private set; }

        public GraphicsCard(string name, string manufacturer, double vramGb, string driverVersion)
        {
            Name = name;
            Manufacturer = manufacturer;
            VramGb = vramGb;
            DriverVersion = driverVersion;
        }
    }
}
