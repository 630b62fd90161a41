using System.IO;
using SymeZa.VSA;
using SymeZa.XML;

namespace Symeza.DynamicLibraries.Factories
{
    /// <summary>
    /// Reads a library file: &lt;library id="…"&gt; with one &lt;pasta id="PastaLocal" valor="…"/&gt;
    /// per folder of the library. A folder's %variables% are the VSA runtime's, and a relative
    /// folder is taken from the file's own folder.
    /// </summary>
    public static class LibraryFactory
    {
        private const string LIBRARY = "library";

        /// <summary>
        /// Null when the file is not a library or has no id.
        /// </summary>
        public static Library Fabricate(string filePath)
        {
            Nodo nodo = new Nodo(filePath);
            string id = nodo.Atributos["id"].Valor;
            if (string.Compare(nodo.Nome, LIBRARY, true) != 0 || id == "")
            {
                return null;
            }

            Library library = new Library(id);
            string folder = Path.GetDirectoryName(Path.GetFullPath(filePath));
            foreach (Nodo pasta in nodo.Filhos)
            {
                string valor = VSARuntime.GetRuntime().ProcessarVariaveisVSA(pasta.Atributos["valor"].Valor);
                library.SetarObjetoComInstancia(pasta.Atributos["id"].Valor, Path.Combine(folder, valor));
            }
            return library;
        }
    }
}
