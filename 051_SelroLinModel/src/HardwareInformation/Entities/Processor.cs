/*
 * Holds one processor's identity, two identifiers plus its name and manufacturer, all fixed by the
 * constructor. Hardware holds exactly one of these.
 */
namespace SelroLin.Model.HardwareInformation.Entities
{
    public class Processor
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
