/*
 * Immutable processor record built by WmiService; UniqueId may be null since it is read with a
 * null check, unlike the other three values.
 */
using System.Xml.Serialization;

namespace SelroLin.Hardware.Models
{
    public sealed class Processor
    {
        public string UniqueId { get; }
        public string ProcessorId { get; }
        public string Name { get; }
        public string Manufacturer { get; }

        public Processor(string uniqueId, string processorId, string name, string manufacturer)
        {
            UniqueId = uniqueId;
            ProcessorId = processorId;
            Name = name;
            Manufacturer = manufacturer;
        }
    }
}
