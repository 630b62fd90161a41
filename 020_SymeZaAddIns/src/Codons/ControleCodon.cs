/*
 * Codon for the "controle" XML element. It creates a Windows Forms control on first use of Objeto,
 * by type name. It hands the child codons to controls that accept them, sets docking from the
 * "dock" attribute, and registers the control with the VSA runtime under "Controle" plus the
 * codon's path.
 */
using System;
using System.Windows.Forms;
using SymeZa.AddIns.XML;
using SymeZa.VSA;

namespace SymeZa.AddIns.Codons
{
    [IDClasseCodonAttribute("controle")]
    public class ControleCodon : CodonAbstrato, ICodonObjeto
    {
        //**************************************************************************
        [XMLAtributoString("dock", "")]
        string m_dock;
        public string Dock
        {
            get
            {
                return m_dock.ToLower();
            }
            set
            {
                m_dock = value;
            }
        }
        //**************************************************************************

        //**************************************************************************
        [XMLAtributoString("controle", "")]
        string m_controle;
        public string Controle
        {
            get
            {
                return m_controle;
            }
            set
            {
                m_controle = value;
            }
        }
        //**************************************************************************

        #region ICodonObjeto Membros
        //**************************************************************************
        Control m_objeto;
        public object Objeto
        {
            get
            {
                // A control that was disposed, for example with its form, is built again on the
                // next read.
                if (m_objeto == null || m_objeto.IsDisposed)
                {
                    // Cleared first because ConstruirControle only assigns when Controle is
                    // non-empty. Without this, an empty type name would hand back the disposed
                    // control.
                    m_objeto = null;
                    ConstruirControle();

                    // A path "X" registers the control as "ControleX". A rebuilt control replaces
                    // the earlier one under the same name.
                    if (this.Caminho != null)
                    {
                        VSARuntime.GetRuntime().SetarObjetoComInstancia("Controle" + this.Caminho, m_objeto);
                    }
                }

                return m_objeto;
            }
        }
        #endregion

        //**************************************************************************
        private void ConstruirControle()
        {
            // With an empty type name, m_objeto stays null, and the steps below skip it.
            if (Controle != "")
            {
                m_objeto = AddIn.CriarInstancia(Controle) as Control;
            }
            // The is test is false for null, so a missing control receives no children.
            if (m_objeto is IComCodonsFilhos)
            {
                (m_objeto as IComCodonsFilhos).CodonsFilhos = this.Filhos;
            }

            if (Dock != "" && m_objeto != null)
            {
                // The parse ignores case, so "fill" gives DockStyle.Fill. A name that is not a
                // DockStyle member makes Enum.Parse throw ArgumentException.
                m_objeto.Dock = (DockStyle)Enum.Parse(typeof(DockStyle), Dock, true);
            }
        }
        //**************************************************************************

    }
}
