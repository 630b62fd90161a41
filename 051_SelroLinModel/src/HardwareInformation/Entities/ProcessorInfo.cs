/*
 * Describes one processor under fixed camelCase JSON keys and is listed under processors in
 * SaveHardwareInformationRequest. Every value is set once by the constructor, whose parameter
 * names match the keys.
 */
using Newtonsoft.Json;

namespace SelroLin.Model.HardwareInformation.Entities
{
    public class ProcessorInfo
    {
        [JsonProperty("name")]
        public string Name { get; private set; }

        [JsonProperty("manufacturer")]
        public string Manufacturer { get; private set; }

        /// <summary>
        /// Cores and Threads are independent counts; for example, 8 cores running two threads each
        /// give Cores 8 and Threads 16.
        /// </summary>
        [JsonProperty("cores")]
        public int Cores { get; private set; }

        [JsonProperty("threads")]
        public int Threads { get; private set; }

        /// <summary>
        /// Both clock values are whole megahertz, so 3.6 GHz is stored as 3600.
        /// </summary>
        [JsonProperty("baseClockMhz")]
        public int BaseClockMhz { get; private set; }

        [JsonProperty("maxClockMhz")]
        public int MaxClockMhz { get; private set; }

        [JsonProperty("architecture")]
        public string Architecture { get; private set; }

        [JsonProperty("socket")]
        public string Socket { get; private set; }

        public ProcessorInfo(string name, string manufacturer, int cores, int threads, int baseClockMhz, int maxClockMhz, string architecture, string socket)
        {
            Name = name;
            Manufacturer = manufacturer;
            Cores = cores;
            Threads = threads;
            BaseClockMhz = baseClockMhz;
            MaxClockMhz = maxClockMhz;
            Architecture = architecture;
            Socket = socket;
        }
    }
}
