/*
 * Immutable holder for the BIOS manufacturer and serial number, filled by WmiService from its BIOS
 * query.
 */
using System.Xml.Serialization;

namespace SelroLin.Hardware.Models
{
    public sealed class BIOS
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
