/*
 * Cash accounts with explicit, non-sequential ids; zero matches no member.
 */
namespace Symeza.Entities.Enums
{
    public enum eCashAccount
    {
        Negotiation = 999,
        BancoDoBrasil = 3,
        BancoItau = 27
    }
}
