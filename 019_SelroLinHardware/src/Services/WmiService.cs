/*
 * Reads hardware identity data from WMI with one query per component, using class names from
 * WmiClassesConstants. Each method opens a ManagementObjectSearcher, disposes it when done and
 * maps the selected properties into model objects. The processor, BIOS and motherboard methods
 * keep only the last row returned and yield null when the query returns none; the disk method
 * returns a record for every row.
 */
using SelroLin.Hardware.Models;
using System.Collections.Generic;
using System.Management;

namespace SelroLin.Hardware.Services
{
    public sealed class WmiService
    {
        public Processor GetProcessor()
        {
            // UniqueId is read with ?. so it may come back null; ProcessorId, Name and
            // Manufacturer are converted directly, so a null value there throws
            // NullReferenceException.
            using (var searcher = new ManagementObjectSearcher($"SELECT UniqueId, ProcessorId, Name, Manufacturer FROM {WmiClassesConstants.Processor}"))
            {
                var managementObjects = searcher.Get();
                Processor processor = null;

                // On a machine with several processors each row replaces the one before, so the
                // result describes the last row only.
                foreach (var managementObject in managementObjects)
                {
                    processor = new Processor(
                        managementObject.Properties["UniqueId"].Value?.ToString(),
                        managementObject.Properties["ProcessorId"].Value.ToString(),
                        managementObject.Properties["Name"].Value.ToString(),
                        managementObject.Properties["Manufacturer"].Value.ToString());
                }

                return processor;
            }
        }

        public BIOS GetBIOS()
        {
            using (var searcher = new ManagementObjectSearcher($"SELECT Manufacturer, SerialNumber FROM {WmiClassesConstants.BIOS}"))
            {
                var managementObjects = searcher.Get();

                BIOS bios = null;

                // As with the processor, only the last row survives, and both properties are
                // converted without a null check.
                foreach (var managementObject in managementObjects)
                {
                    bios = new BIOS(
                        managementObject.Properties["Manufacturer"].Value.ToString(),
                        managementObject.Properties["SerialNumber"].Value.ToString());
                }

                return bios;
            }
        }

        public MotherBoard GetMotherBoard()
        {
            using (var searcher = new ManagementObjectSearcher($"SELECT Manufacturer, SerialNumber FROM {WmiClassesConstants.BaseBoard}"))
            {
                var managementObjects = searcher.Get();

                MotherBoard motherBoard = null;

                // Keeps the last baseboard row; a null manufacturer or serial number throws while
                // converting.
                foreach (var managementObject in managementObjects)
                {
                    motherBoard = new MotherBoard(
                        managementObject.Properties["Manufacturer"].Value.ToString(),
                        managementObject.Properties["SerialNumber"].Value.ToString()
                    );
                }

                return motherBoard;
            }
        }

        public IEnumerable<HardDrive> GetHardDrives()
        {
            using (var searcher = new ManagementObjectSearcher($"SELECT Model, Signature FROM {WmiClassesConstants.DiskDrive}"))
            {
                var managementObjects = searcher.Get();
                // One HardDrive per row in query order; Signature may be null, while a null Model
                // throws.
                var hardDrives = new List<HardDrive>(managementObjects.Count);

                foreach (var managementObject in managementObjects)
                {
                    hardDrives.Add(new HardDrive(managementObject.Properties["Model"].Value.ToString(), managementObject.Properties["Signature"].Value?.ToString()));
                }

                return hardDrives;
            }
        }
    }
}
