using System;

namespace Zentato.Entities
{
    /// <summary>
    /// Contract of a licence; StartDate stays null until the contract starts.
    /// </summary>
    public class Contract
    {
        public DateTime? StartDate { get; set; }
    }
}
