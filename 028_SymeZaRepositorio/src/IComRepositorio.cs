/*
 * Defines a contract for reading and storing values under a string id.
 */
namespace SymeZa.Repositorio
{
    public interface IComRepositorio
    {
        object ObterValor(string idRegistro);
        void SetarValor(string idRegistro, object valor);
    }
}
