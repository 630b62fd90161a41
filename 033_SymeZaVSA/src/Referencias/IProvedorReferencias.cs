/*
 * Contract for a host that exposes its collection of assembly references.
 */
using SymeZa.VSA.Referencias;

namespace SymeZa.VSA.Referencias
{
    public interface IProvedorReferencias
    {
        ReferenciaColecao Referencias { get; }
    }
}
