/*
 * Joins the CPU, BIOS, motherboard and hard drive identifiers, which triggers their WMI lookups on
 * first use. Returns the MD5 hex of the joined text, or an empty string when every part is empty.
 */
namespace Identifiers
{
    public static class HardwareIdentifier
    {
        internal static string GetIdentifier()
        {
            string keyComponents = string.Format("{0}{1}{2}{3}", Entities.Cpu.Identifier, Entities.Bios.Identifier, Entities.MotherBoard.Identifier, Entities.HardDrive.Identifier);

            if (string.IsNullOrEmpty(keyComponents))
            {
                return string.Empty;
            }

            return Md5Cryptography.GetHash(keyComponents);
        }
    }
}
