/*
 * Reads manufacturer, serial number, name and tag from Win32_BaseBoard once, on first access, and
 * builds Identifier from them for HardwareIdentifier.
 */
using System.Linq;

namespace Identifiers.Entities
{
    public static class MotherBoard
    {
        public static readonly string Manufacturer;
        public static readonly string Name;
        public static readonly string SerialNumber;
        public static readonly string Tag;
        public static readonly string Identifier;

        static MotherBoard()
        {
            // FirstOrDefault keeps only the first value GetValues returns, or null when that
            // sequence is empty.
            Manufacturer = WmiHelper.GetValues("Win32_BaseBoard", "Manufacturer").FirstOrDefault();

            SerialNumber = WmiHelper.GetValues("Win32_BaseBoard", "SerialNumber").FirstOrDefault();

            Name = WmiHelper.GetValues("Win32_BaseBoard", "Name").FirstOrDefault();

            Tag = WmiHelper.GetValues("Win32_BaseBoard", "Tag").FirstOrDefault();

            Identifier = string.Format("{0}{1}{2}{3}", Manufacturer, SerialNumber, SerialNumber, SerialNumber);
        }
    }
}
