/*
 * Branch locations with fixed ids one to five; zero names none.
 */
namespace Symeza.Entities.Enums
{
    public enum eBranch
    {
        CaxiasDoSul = 1,
        CampoBom = 2,
        SaoPaulo = 3,
        Florianopolis = 4,
        BeloHorizonte = 5
    }
}
