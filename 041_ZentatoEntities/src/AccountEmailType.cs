/*
 * Lookup row pairing an EmailTypeId with its Description; AccountEmailConfig.EmailType refers to
 * it.
 */
namespace Zentato.Entities
{
    public class AccountEmailType
    {
        public int EmailTypeId { get; set; }
        public string Description { get; set; }
    }
}
