/*
 * Declares a contract for objects run through Executa with any number of arguments, returning an
 * object.
 */
namespace SymeZa.Comando
{
  public interface IComando
  {
	object Executa(params object[] parametros);
  }
}
