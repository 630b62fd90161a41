/*
 * Holds the file, name and version of a framework package and moves them to and from a
 * FrameworkInstall node with lowercase attribute names. Deployment creates it from a
 * FRAMEWORKINSTALL child and saves it only when set.
 */
using System;
using Symeza.Installer.Xml;
using System.IO;

namespace Symeza.Installer
{
    public class FrameworkInstall
    {
        private string m_name;
        private string m_file;
        private string m_version;

        public FrameworkInstall()
        { }

        public FrameworkInstall(Nodo nodo) : this()
        {
            LoadFromNodo(nodo);
        }

        private void LoadFromNodo(Nodo nodo)
        {
            // Unlike Product, there are no null checks here, so the node must carry all three
            // attributes.
            File = nodo.Atributos["file"].Valor;
            Name = nodo.Atributos["name"].Valor;
            Version = nodo.Atributos["version"].Valor;
        }

        public Nodo SaveXml()
        {
            Nodo nodo = new Nodo("FrameworkInstall", "");

            nodo.Atributos.Add(new Atributo("file", File));
            nodo.Atributos.Add(new Atributo("name", Name));
            nodo.Atributos.Add(new Atributo("version", Version));

            return nodo;
        }

        #region Propriedades

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public string File
        {
            get { return m_file; }
            set { m_file = value; }
        }

        public string Version
        {
            get { return m_version; }
            set { m_version = value; }
        }

        #endregion
    }
}
