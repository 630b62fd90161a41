/*
 * Looks up the model and signature of the Win32_DiskDrive entry whose DeviceID equals the system
 * drive letter, once on first access, and concatenates them into Identifier.
 */
using System;
using System.Linq;

namespace Identifiers.Entities
{
    public class HardDrive
    {
        public static string Model;
        public static string Signature;
        public static readonly string Identifier;

        static HardDrive()
        {
            string condition = string.Format("DeviceID='{0}'", GetSystemDrive());

            Model = WmiHelper.GetValues("Win32_DiskDrive", "Model", condition).FirstOrDefault();

            Signature = WmiHelper.GetValues("Win32_DiskDrive", "Signature", condition).FirstOrDefault();

            Identifier = string.Format("{0}{1}", Model, Signature);
        }

        /// <summary>
        /// Takes the first two characters of the system folder path, so "C:\Windows\system32" gives
        /// "C:", which then appears in the DeviceID filter.
        /// </summary>
        private static string GetSystemDrive()
        {
            string systemRoot = Environment.GetFolderPath(Environment.SpecialFolder.System);

            return systemRoot.Substring(0, 2);
        }
    }
}
