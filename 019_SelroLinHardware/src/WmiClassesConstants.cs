/*
 * WMI class names that WmiService interpolates into the FROM clause of its queries.
 */
namespace SelroLin.Hardware
{
    internal sealed class WmiClassesConstants
    {
        public const string BIOS = "Win32_BIOS";
        public const string Processor = "Win32_Processor";
        public const string BaseBoard = "Win32_BaseBoard";
        public const string DiskDrive = "Win32_DiskDrive";
    }
}
