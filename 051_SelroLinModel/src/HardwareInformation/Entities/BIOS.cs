/*
 * Holds a BIOS manufacturer and serial number, fixed by the constructor and read through
 * getter-only properties.
 */
namespace SelroLin.Model.HardwareInformation.Entities
{
    public class BIOS
    {
        public string Manufacturer { get; }
        public string SerialNumber { get; }

        public BIOS(string manufacturer, string serialNumber)
        {
            Manufacturer = manufacturer;
            SerialNumber = serialNumber;
        }
    }
}
