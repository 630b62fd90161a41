/*
 * Contracts for looking up script objects by id, and for hosts that can also set, read and remove
 * the instances those objects hold.
 */
namespace SymeZa.VSA.Objetos
{
    public interface IProvedorObjetos
    {
        object ProverObjeto(string id);
        ObjetoColecao Objetos { get; }
    }
    public interface IProvedorObjetosInstancia : IProvedorObjetos
    {
        void SetarObjetoComInstancia(string id, object instancia);
        void DestruirInstanciaObjeto(string id);
        object ObterInstanciaObjeto(string id);

    }
}
