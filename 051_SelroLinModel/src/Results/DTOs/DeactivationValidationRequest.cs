/*
 * Request data pairing a serial number with an activation code for deactivation validation; both
 * properties stay publicly settable.
 */
namespace SelroLin.Model.Results.DTOs
{
    public class DeactivationValidationRequest
    {
        public string SerialNumber { get; set; }
        public string ActivationCode { get; set; }

        public DeactivationValidationRequest(string serialNumber, string activationCode)
        {
            SerialNumber = serialNumber;
            ActivationCode = activationCode;
        }
    }
}
