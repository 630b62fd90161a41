/*
 * Holds BIOS details under fixed camelCase JSON keys. The private setters are assigned only by the
 * constructor, whose parameter names match those keys, so Json.NET can rebuild an instance through
 * it.
 */
using Newtonsoft.Json;
using System;

namespace SelroLin.Model.HardwareInformation.Entities
{
    public class BiosInfo
    {
        [JsonProperty("manufacturer")]
        public string Manufacturer { get; private set; }

        [JsonProperty("version")]
        public string Version { get; private set; }

        /// <summary>
        /// Because ReleaseDate is nullable, an unknown date stays null rather than becoming
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty("releaseDate")]
        public DateTime? ReleaseDate { get; private set; }

        [JsonProperty("serialNumber")]
        public string SerialNumber { get; private set; }

        public BiosInfo(string manufacturer, string version, DateTime? releaseDate, string serialNumber)
        {
            Manufacturer = manufacturer;
            Version = version;
            ReleaseDate = releaseDate;
            SerialNumber = serialNumber;
        }
    }
}
