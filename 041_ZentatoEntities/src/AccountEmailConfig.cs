/*
 * Holds one email setting of an account configuration: an address, an on/off flag and its type,
 * given both as EmailTypeId and as an AccountEmailType.
 */
using Zentato.Entities.Enums;

namespace Zentato.Entities
{
    public class AccountEmailConfig
    {
        public int AccountEmailConfigId { get; set; }
        public int EmailTypeId { get; set; }
        public bool EmailEnable { get; set; }
        public string Email { get; set; }

        public virtual AccountEmailType EmailType { get; set; } 
        public virtual AccountConfig Config { get; set; }

    }
}
