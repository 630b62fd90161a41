/*
 * Holds the model and signature of one drive, fixed by the constructor; Hardware groups several of
 * these.
 */
namespace SelroLin.Model.HardwareInformation.Entities
{
    public class HardDrive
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
