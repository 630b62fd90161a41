/*
 * Describes the installed operating system under fixed camelCase JSON keys: name, version, build,
 * architecture and install date. The values come only from the constructor, whose parameter names
 * match those keys, so Json.NET can also deserialize through it.
 */
using Newtonsoft.Json;
using System;

namespace SelroLin.Model.HardwareInformation.Entities
{
    public class OperatingSystemInfo
    {
        [JsonProperty("name")]
        public string Name { get; private set; }

        [JsonProperty("version")]
        public string Version { get; private set; }

        [JsonProperty("build")]
        public string Build { get; private set; }

        [JsonProperty("architecture")]
        public string Architecture { get; private set; }

        /// <summary>
        /// Because InstallDate is nullable, an unknown date stays null instead of becoming
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty("installDate")]
        public DateTime? InstallDate { get; private set; }

        public OperatingSystemInfo(string name, string version, string build, string architecture, DateTime? installDate)
        {
            Name = name;
            Version = version;
            Build = build;
            Architecture = architecture;
            InstallDate = installDate;
        }
    }
}
