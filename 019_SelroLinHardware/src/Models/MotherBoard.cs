/*
 * Immutable holder for the baseboard manufacturer and serial number that WmiService reads from its
 * baseboard query.
 */
using System.Xml.Serialization;

namespace SelroLin.Hardware.Models
{
    public sealed class MotherBoard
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
