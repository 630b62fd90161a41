/*
 * Reads the BIOS manufacturer and serial number from Win32_BIOS once, in the static constructor on
 * first access, and joins them into Identifier for HardwareIdentifier.
 */
using Identifiers.Entities;
using System.Linq;

namespace Identifiers.Entities
{
    public static class Bios
    {
        public static readonly string Manufacturer;
        public static readonly string SerialNumber;
        internal static readonly string Identifier;

        static Bios()
        {
            Manufacturer = WmiHelper.GetValues(
                "Win32_BIOS",
                "Manufacturer").FirstOrDefault();

            SerialNumber = WmiHelper.GetValues(
                "Win32_BIOS",
                "SerialNumber").FirstOrDefault();

            // string.Format writes a null argument as empty text, so a missing value shortens
            // Identifier rather than throwing.
            Identifier = string.Format("{0}{1}", Manufacturer, SerialNumber);
        }
    }
}
