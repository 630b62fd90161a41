/*
 * Groups the processor, motherboard, BIOS and disk drive records from WmiService into one
 * immutable object that UsersSystemsService attaches to a UserSystem before posting it.
 */
using System.Collections.Generic;

namespace SelroLin.Hardware.Models
{
    public sealed class Hardware
    {
        public Processor Processor { get; }
        public MotherBoard MotherBoard { get; }
        public BIOS BIOS { get; }
        public IEnumerable<HardDrive> HardDrives { get; }

        public Hardware(Processor processor, MotherBoard motherBoard, BIOS bios, IEnumerable<HardDrive> hardDrives)
        {
            Processor = processor;
            MotherBoard = motherBoard;
            BIOS = bios;
            HardDrives = hardDrives;
        }
    }
}
