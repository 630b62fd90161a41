/*
 * Holds a motherboard's manufacturer and serial number, fixed by the constructor and exposed
 * through getter-only properties.
 */
namespace SelroLin.Model.HardwareInformation.Entities
{
    public class MotherBoard
    {
        public string Manufacturer { get; }
        public string SerialNumber { get; }

        public MotherBoard(string manufacturer, string serialNumber)
        {
            Manufacturer = manufacturer;
            SerialNumber = serialNumber;
        }
    }
}
