/*
 * Turns a ComandoAtalhoColecao into a Nodo named "shortCuts" with one child per entry, in
 * enumeration order, each built by ComandoAtalhoSerializer. A null collection gives null.
 */
using SymeZa.XML;
namespace SymeZa.Comando.Atalhos
{
  public class ComandoAtalhoColecaoSerializer
  {
	public ComandoAtalhoColecaoSerializer()
	{
	}

	public Nodo Serializar(ComandoAtalhoColecao comandosAtalho)
	{
	  if (comandosAtalho == null)
	  {
		return null;
	  }

	  Nodo raiz = new Nodo();
	  raiz.Nome = "shortCuts";

	  ComandoAtalhoSerializer serializer = new ComandoAtalhoSerializer();
	  foreach (ComandoAtalho comandoAtalho in comandosAtalho)
	  {
		raiz.Filhos.Add(serializer.Serializar(comandoAtalho));
	  }

	  return raiz;
	}
  }
}
