/*
 * Ordered list of Folder entries loaded from and saved to a Folders node, with Add filtering out
 * any folder named bin.
 */
using System;
using System.Collections.Generic;
using Symeza.Installer.Xml;

namespace Symeza.Installer
{
    public class FolderCollection : System.Collections.CollectionBase
    {
        public FolderCollection()
        { }

        public FolderCollection(Nodo nodo)
        {
            LoadFromNodo(nodo);
        }

        public void LoadFromNodo(Nodo nodo)
        {
            if (nodo != null)
            {
                foreach (Nodo childNodo in nodo.Filhos)
                {
                    Add(new Folder(childNodo));
                }
            }
        }

        public Nodo SaveXml()
        {
            Nodo nodo = new Nodo("Folders", "");

            foreach (Folder folder in this)
            {
                nodo.Filhos.Add(folder.SaveXml());
            }

            return nodo;
        }

        public void Add(Folder folder)
        {
            // The comparison ignores case, so "Bin" and "BIN" are skipped too. Loading from a node
            // goes through this Add, so a bin folder never enters the list or gets written by
            // SaveXml.
            if (String.Compare(folder.Name, "bin", true) != 0) //Pasta bin Removida
            {
                base.List.Add(folder);
            }
        }
    }
}
