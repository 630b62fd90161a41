/*
 * Identifies a user's system by serial number and product code, both required at construction, and
 * carries the Hardware supplied later through SetHardware. Hardware stays null until that call;
 * UsersSystemsService makes it just before posting.
 */
using System;

namespace SelroLin.Hardware.Models
{
    public sealed class UserSystem
    {
        public string SerialNumber { get; }
        public string ProductCode { get; }
        public Hardware Hardware { get; private set; }

        public UserSystem(string serialNumber, string productCode)
        {
            // An empty string also raises ArgumentNullException, not ArgumentException.
            if(string.IsNullOrEmpty(serialNumber))
                throw new ArgumentNullException(nameof(serialNumber));

            if (string.IsNullOrEmpty(productCode))
                throw new ArgumentNullException(nameof(productCode));

            SerialNumber = serialNumber;
            ProductCode = productCode;
        }

        public void SetHardware(Hardware hardware)
        {
            if (hardware == null)
                throw new ArgumentNullException(nameof(hardware));

            Hardware = hardware;
        }
    }
}
