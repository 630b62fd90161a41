/*
 * Fills a FromToManager's collection from fromTo.xml files. It reads the one under the runtime's
 * system folder first, then one per active library. A file is read only if the folder value is
 * set, the file exists, and its root node is named FromToManager. Records are keyed by FromId, so
 * a later source replaces an earlier entry with the same id.
 */
using SymeZa.XML;
using System.IO;
using Symeza.DynamicLibraries;
using SymeZa.VSA.Objetos;
using SymeZa.VSA;

namespace SymeZa.Explorador.FromTo.Factories
{
    public class FromToManagerBuilder
    {
        public void Build(FromToManager manager)
        {
            Build(manager, VSARuntime.GetRuntime());
            foreach (Library library in LibraryManager.GetInstance().ActiveLibraries)
            {
                Build(manager, library);
            }
        }

        private void Build(FromToManager manager, IProvedorObjetosInstancia provedorObjetos)
        {
            string pastaSistema = provedorObjetos.ObterInstanciaObjeto("PastaSistema") as string;
            if (string.IsNullOrEmpty(pastaSistema))
            {
                return;
            }

            pastaSistema = Path.Combine(pastaSistema, @"Config\FromTo\fromTo.xml");
            if (!File.Exists(pastaSistema))
            {
                return;
            }

            Nodo nodo = new Nodo(pastaSistema);
            if (string.Compare(nodo.Nome, "FromToManager", true) != 0)
            {
                return;
            }

            FromTo fromTo;

            foreach (Nodo child in nodo.Filhos)
            {
                fromTo = FromToFactory.Fabricate(child);
                if (fromTo != null)
                {
                    // The collection ignores case in its keys, so ids that differ only in case
                    // also overwrite each other, and the later file wins.
                    if (!manager.FromToCollection.ContainsKey(fromTo.FromId))
                    {
                        manager.FromToCollection.Add(fromTo.FromId, fromTo);
                    }
                    else
                    {
                        manager.FromToCollection[fromTo.FromId] = fromTo;
                    }
                }
            }
        }
    }
}
