/*
 * Keeps a typed list of FolderRemove items, filled from the children of a Nodo named
 * FolderRemoveCollection and written back to such a node by SaveXml.
 */
using System;
using System.Collections;
using Symeza.Installer.Xml;

namespace Symeza.Installer
{
	public class FolderRemoveCollection : CollectionBase
	{
		public FolderRemoveCollection(Nodo nodo)
		{
			CarregarDoNodo(nodo);
		}

		public FolderRemoveCollection ()
		{

		}

		private void CarregarDoNodo(Nodo nodo)
		{
			if(String.Compare(nodo.Nome, "FolderRemoveCollection", true) != 0)
			{
				return;
			}

			foreach (Nodo n in nodo.Filhos)
			{
				Add(new FolderRemove(n));
			}
		}

		public void Add(FolderRemove folder)
		{
			List.Add(folder);
		}

		public int CountFiles ()
		{
			int ret = 0;
			foreach (FolderRemove fr in List)
			{
				// Counts each folder's own entries plus one for the folder itself: folders holding
				// 3 and 0 entries give 5.
				ret += fr.Count + 1;
			}
			return ret;
		}

		public Nodo SaveXml ()
		{
			Nodo n = new Nodo("FolderRemoveCollection", "");

			foreach (FolderRemove fr in List)
			{
				n.Filhos.Add(fr.SaveXml());
			}
			
			return n;
		}
	}
}
