/*
 * Groups one machine's inventory (computer, BIOS, motherboard, operating system and device lists)
 * into a single object whose properties are written to and read from JSON under the names in the
 * JsonProperty attributes. Private setters mean values are assigned only in the constructor.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace SelroLin.Model.HardwareInformation.Entities
{
    public class ExtendedHardwareInfo
    {
        [JsonProperty("computer")]
        public ComputerInfo Computer { get; private set; }

        [JsonProperty("bios")]
        public BiosInfo Bios { get; private set; }

        [JsonProperty("motherboard")]
        public MotherBoardInfo Motherboard { get; private set; }

        [JsonProperty("operatingSystem")]
        public OperatingSystemInfo OperatingSystem { get; private set; }

        /// <summary>
        /// The list properties keep the exact references passed in, so whoever still holds a list
        /// can change its contents after construction.
        /// </summary>
        [JsonProperty("processors")]
        public List<ProcessorInfo> Processors { get; private set; }

        [JsonProperty("graphicsCards")]
        public List<GraphicsCard> GraphicsCards { get; private set; }

        [JsonProperty("memoryModules")]
        public List<MemoryModule> MemoryModules { get; private set; }

        [JsonProperty("storageDevices")]
        public List<StorageDevice> StorageDevices { get; private set; }

        [JsonProperty("zentatoLicenses")]
        public List<ZentatoLicense> ZentatoLicenses { get; private set; }

        /// <summary>
        /// Newtonsoft.Json can build this type through this constructor when no parameterless one
        /// exists, matching JSON names to parameter names.
        /// </summary>
        public ExtendedHardwareInfo(
            ComputerInfo computer,
            BiosInfo bios,
            MotherBoardInfo motherboard,
            OperatingSystemInfo operatingSystem,
            List<ProcessorInfo> processors,
            List<GraphicsCard> graphicsCards,
            List<MemoryModule> memoryModules,
            List<StorageDevice> storageDevices,
            List<ZentatoLicense> zentatoLicenses)
        {
            // Arguments are stored without null checks, so any property may be null.
            Computer = computer;
            Bios = bios;
            Motherboard = motherboard;
            OperatingSystem = operatingSystem;
            Processors = processors;
            GraphicsCards = graphicsCards;
            MemoryModules = memoryModules;
            StorageDevices = storageDevices;
            ZentatoLicenses = zentatoLicenses;
        }
    }
}
