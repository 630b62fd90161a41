/*
 * Pairs a UserId with an AccountId and holds nothing else.
 */
namespace Zentato.Entities
{
    public class Credential
    {
        public int UserId { get; set; }

        public int AccountId { get; set; }
    }
}
