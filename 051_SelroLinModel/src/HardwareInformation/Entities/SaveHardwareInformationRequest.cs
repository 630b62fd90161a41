/*
 * Aggregates a full report for one machine into a single object that serializes to one JSON
 * document with camelCase keys. The report holds the computer, BIOS, motherboard, operating
 * system, per-device lists and a ZentatoLicense. Every value comes from the constructor and has a
 * private setter. The constructor's parameter names match the JSON keys, so Json.NET can also
 * rebuild the request through it.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace SelroLin.Model.HardwareInformation.Entities
{
    public class SaveHardwareInformationRequest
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
        /// The four lists are kept by reference, not copied. A change the caller makes to a passed
        /// list after construction therefore shows up in this request and in its serialized output.
        /// </summary>
        [JsonProperty("processors")]
        public List<ProcessorInfo> Processors { get; private set; }

        [JsonProperty("graphicsCards")]
        public List<GraphicsCard> GraphicsCards { get; private set; }

        [JsonProperty("memoryModules")]
        public List<MemoryModule> MemoryModules { get; private set; }

        [JsonProperty("storageDevices")]
        public List<StorageDevice> StorageDevices { get; private set; }

        [JsonProperty("zentatoLicense")]
        public ZentatoLicense ZentatoLicense { get; private set; }

        public SaveHardwareInformationRequest(ComputerInfo computer, BiosInfo bios, MotherBoardInfo motherboard, OperatingSystemInfo operatingSystem, List<ProcessorInfo> processors, List<GraphicsCard> graphicsCards, List<MemoryModule> memoryModules, List<StorageDevice> storageDevices, ZentatoLicense zentatoLicense)
        {
            Computer = computer;
            Bios = bios;
            Motherboard = motherboard;
            OperatingSystem = operatingSystem;
            Processors = processors;
            GraphicsCards = graphicsCards;
            MemoryModules = memoryModules;
            StorageDevices = storageDevices;
            ZentatoLicense = zentatoLicense;
        }
    }
}
