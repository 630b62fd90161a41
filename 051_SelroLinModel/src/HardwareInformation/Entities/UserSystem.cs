/*
 * Pairs a required serial number and product code with hardware that is attached later through
 * SetHardware. Hardware stays null until that call.
 */
using System;

namespace SelroLin.Model.HardwareInformation.Entities
{
    public class UserSystem
    {
        public string SerialNumber { get; }
        public string ProductCode { get; }
        public Hardware Hardware { get; private set; }

        public UserSystem(string serialNumber, string productCode)
        {
            // IsNullOrEmpty rejects both null and empty input, and either case throws
            // ArgumentNullException naming the parameter.
            if (String.IsNullOrEmpty(serialNumber))
                throw new ArgumentNullException(nameof(serialNumber));

            if (String.IsNullOrEmpty(productCode))
                throw new ArgumentNullException(nameof(productCode));

            SerialNumber = serialNumber;
            ProductCode = productCode;
        }

        public void SetHardware(Hardware hardware)
        {
            // Because a null argument throws, a Hardware value that has been set cannot be cleared
            // back to null.
            if (hardware == null)
                throw new ArgumentNullException(nameof(hardware));

            Hardware = hardware;
        }
    }
}
