/*
 * Groups one processor, motherboard and BIOS with a set of drives into a snapshot that UserSystem
 * and PostHardwareInformationRequest carry.
 */
using System.Collections.Generic;

namespace SelroLin.Model.HardwareInformation.Entities
{
    public class Hardware
    {
        public Processor Processor { get; }
        public MotherBoard MotherBoard { get; }
        public BIOS BIOS { get; }
        /// <summary>
        /// The sequence is stored as passed, not copied, so a lazy query would run again on each
        /// enumeration.
        /// </summary>
        public IEnumerable<HardDrive> HardDrives { get; }

        public Hardware(Processor processor, MotherBoard motherBoard, BIOS bIOS, IEnumerable<HardDrive> hardDrives)
        {
            Processor = processor;
            MotherBoard = motherBoard;
            BIOS = bIOS;
            HardDrives = hardDrives;
        }
    }
}
