/*
 * Names a directory relative to the deployment InputPath and counts its contents: Count walks that
 * tree and adds one for each subdirectory at every level plus each file. Only RelativePath is
 * saved to or loaded from a FolderRemove node.
 */
using System;
using System.IO;
using Symeza.Installer.Xml;

namespace Symeza.Installer
{
    public class FolderRemove
    {
        private string m_relativePath;
        private int m_count;

        public string RelativePath
        {
            get { return m_relativePath; }
        }

        public int Count
        {
            get
            {
                // Zero means not yet counted, so a missing or empty folder is rescanned on every
                // read, while a nonzero count is cached and won't see later disk changes.
                if(m_count == 0)
                    ProcessarCount();
                return m_count;
            }
        }

        public FolderRemove(Nodo nodo)
        {
            CarregarDoNodo(nodo);
        }

        public FolderRemove(string relativePath)
        {
            m_relativePath = relativePath;
        }

        private void CarregarDoNodo(Nodo nodo)
        {
            // A node with another name leaves RelativePath null.
            if (String.Compare(nodo.Nome, "FolderRemove", true) != 0)
                return;

            if (nodo.Atributos.Exists("RelativePath"))
            {
                m_relativePath = nodo.Atributos["RelativePath"].Valor;
            }
        }

        private void ProcessarCount()
        {
            m_count = 0;

            if (!Directory.Exists(Path.GetFullPath(Path.Combine(Deployment.GetDeployment().InputPath, this.RelativePath))))
                return;

            DirectoryInfo dir = new DirectoryInfo(Path.GetFullPath(Path.Combine(Deployment.GetDeployment().InputPath, this.RelativePath)));

            if (dir != null)
                ProcessarCount_Dirs(dir);
        }

        private void ProcessarCount_Dirs(DirectoryInfo dir)
        {
            foreach (DirectoryInfo subDir in dir.GetDirectories())
            {
                m_count++;
                this.ProcessarCount_Dirs(subDir);
            }
            // Example: a folder with two files and one subfolder holding three files gives 1 + 3 +
            // 2 = 6.
            m_count += dir.GetFiles().Length;
        }
        
        public Nodo SaveXml()
        {
            Nodo nodo = new Nodo("FolderRemove", "");

            nodo.Atributos.Add(new Atributo("RelativePath", RelativePath));

            return nodo;
        }
    }
}
