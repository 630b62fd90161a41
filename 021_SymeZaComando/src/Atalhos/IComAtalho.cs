/*
 * Declares a read-write TemEdicaoTexto flag for types implementing IComAtalho.
 */
namespace SymeZa.Comando.Atalhos
{
  public interface IComAtalho
  {
	bool TemEdicaoTexto
	{
	  get;
	  set;
	}
  }
}
