/*
 * Names the product being installed and its executable and moves both to and from a PRODUCT node.
 * Deployment falls back to Name as the local folder when no registry info can be read.
 */
using System;

using Symeza.Installer.Xml;

namespace Symeza.Installer
{
    public class Product
    {
        private string m_name;
		private string _executable;

        public Product()
        { }

        public Product(Nodo nodo)
        {
            LoadFromNodo(nodo);
        }

        private void LoadFromNodo(Nodo nodo)
        {
            if (nodo != null)
            {
                Atributo attribute = nodo.Atributos["NAME"];

                if (attribute != null)
                {
                    m_name = attribute.Valor;

                    // Trimmed only when loading from a node, so " App " becomes "App". Values set
                    // through the properties are kept as given, and SaveXml writes whichever value
                    // is held.
                    if (!string.IsNullOrEmpty(m_name))
                        m_name = m_name.Trim();
                }

                attribute = nodo.Atributos["EXECUTABLE"];

                if (attribute != null)
                {
                    _executable = attribute.Valor;

                    if (!string.IsNullOrEmpty(_executable))
                        _executable = _executable.Trim();
                }
            }
        }

        public Nodo SaveXml()
        {
            Nodo nodo = new Nodo("PRODUCT", "");

            nodo.Atributos.Add(new Atributo("NAME", Name));
            nodo.Atributos.Add(new Atributo("EXECUTABLE", Executable));

            return nodo;
        }

        #region Propriedades

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
		
		public string Executable
        {
            get { return _executable; }
            set { _executable = value; }
        }

        #endregion

    }
}
