using System.Collections.Generic;

namespace Zentato.Entities.Identity.DTOs
{
    /// <summary>
    /// Access of an application on a computer, as the accesses service holds it: the account, the
    /// library, the serial number and the accounts the user may choose from.
    /// </summary>
    public class Access
    {
        public int? AccountId { get; set; }
        public string ComputerIP { get; set; }
        public string ComputerName { get; set; }
        public string Library { get; set; }
        public string SerialNumber { get; set; }
        public Dictionary<int, string> AvailableAccounts { get; set; }
    }
}
