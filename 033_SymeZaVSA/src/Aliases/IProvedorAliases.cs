/*
 * Contract for a host that exposes its shared collection of aliases.
 */
namespace SymeZa.VSA.Aliases
{
    public interface IProvedorAliases
    {
        AliasColecao Aliases { get; }
    }
}
