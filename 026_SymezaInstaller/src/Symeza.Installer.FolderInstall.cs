/*
 * Wraps the list of folders to install. It fills that list from any FOLDERS child of its node,
 * writes it back under a FolderInstall node, and totals the file counts and memory figures stored
 * per folder in the configuration rather than rescanning disk.
 */
using System;
using Symeza.Installer.Xml;

namespace Symeza.Installer
{
    public class FolderInstall
    {
        private FolderCollection m_folders;

        public FolderInstall()
        {
            m_folders = new FolderCollection();
        }

        /// <summary>
        /// : this() creates the empty collection first, so Folders is never null and repeated
        /// FOLDERS children append to one list.
        /// </summary>
        public FolderInstall(Nodo nodo) : this()
        {
            LoadFromNodo(nodo);
        }

        /// <summary>
        /// Transforma Nodo em FolderInstall
        /// </summary>
        /// <param name="nodo"></param>
        private void LoadFromNodo(Nodo nodo)
        {
            if (nodo != null)
            {
                foreach (Nodo childNodo in nodo.Filhos)
                {
                    if (String.Compare(childNodo.Nome, "FOLDERS", true) == 0)
                    {
                        m_folders.LoadFromNodo(childNodo);
                    }
                }
            }
        }

        public Nodo SaveXml()
        {
            Nodo nodo = new Nodo("FolderInstall", "");

            nodo.Filhos.Add(this.Folders.SaveXml());
            return nodo;
        }

        public int GetCountFiles()
        {
            int count = 0;

            foreach (Folder folder in Folders)
                count += folder.FileCount;

            return count;
        }

        /// <summary>
        /// Sums the per-folder values, which Folder records in whole megabytes when built from a
        /// path.
        /// </summary>
        public int GetMemoryUsage()
        {
            int memoryUsage = 0;

            foreach (Folder folder in Folders)
                memoryUsage += folder.MemoryUsage;

            return memoryUsage;
        }

        #region Propriedades

        public FolderCollection Folders
        {
            get { return m_folders; }
        }

        #endregion
    }
}
