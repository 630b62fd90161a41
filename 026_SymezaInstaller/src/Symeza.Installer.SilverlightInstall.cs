/*
 * Same shape as the framework entry but for Silverlight: file, name and version go to and from a
 * SilverlightInstall node with lowercase attributes. Deployment writes it only when the property
 * is non-null.
 */
using System;
using Symeza.Installer.Xml;
using System.IO;

namespace Symeza.Installer
{
    public class SilverlightInstall
    {
        private string m_name;
        private string m_file;
        private string m_version;

        public SilverlightInstall()
        { }

        public SilverlightInstall(Nodo nodo) : this()
        {
            LoadFromNodo(nodo);
        }

        private void LoadFromNodo(Nodo nodo)
        {
            // Each attribute is read without a check, so the node must carry all three.
            File = nodo.Atributos["file"].Valor;
            Name = nodo.Atributos["name"].Valor;
            Version = nodo.Atributos["version"].Valor;
        }

        public Nodo SaveXml()
        {
            Nodo nodo = new Nodo("SilverlightInstall", "");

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
