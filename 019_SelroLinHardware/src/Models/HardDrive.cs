/*
 * Immutable pair of a disk drive's model and signature, one per drive found by WmiService's disk
 * query.
 */
using System.Xml.Serialization;

namespace SelroLin.Hardware.Models
{
    public sealed class HardDrive
    {
        public string Model { get; }
        public string Signature { get; }

        public HardDrive(string model, string signature)
        {
            Model = model;
            Signature = signature;
        }
    }
}
