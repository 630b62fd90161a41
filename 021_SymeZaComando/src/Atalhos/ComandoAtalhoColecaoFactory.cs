/*
 * Builds a ComandoAtalhoColecao from a Nodo tree, either given directly or read from a path
 * string. Each child node becomes one entry through ComandoAtalhoFactory, which also receives the
 * editable-keys flag.
 */
using SymeZa.XML;
namespace SymeZa.Comando.Atalhos
{
  public class ComandoAtalhoColecaoFactory
  {
	public ComandoAtalhoColecaoFactory()
	{
	}

	public ComandoAtalhoColecao Fabricar(string caminho, bool teclasEditaveis)
	{
	  if (caminho == null)
	  {
		// A null path gives null rather than an empty collection.
		return null;
	  }
	  return Fabricar(new Nodo(caminho), teclasEditaveis);
	}

	public ComandoAtalhoColecao Fabricar(Nodo nodo, bool teclasEditaveis)
	{
	  if (nodo == null)
	  {
		return null;
	  }

	  ComandoAtalhoColecao lista = new ComandoAtalhoColecao();

	  ComandoAtalhoFactory atalhoFactory = new ComandoAtalhoFactory();
	  foreach (Nodo n in nodo.Filhos)
	  {
		lista.Add(atalhoFactory.Fabricar(n, teclasEditaveis));
	  }

	  return lista;
	}
  }
}
