/*
 * Keeps one process-wide FromToManager, built from configuration on the first request. It holds a
 * FromId lookup that ignores case and a list of records used so far. Callers add to UsedFromTo.
 * ShowWarningUsedFromTo shows that list in a modal dialog owned by the main form and then clears
 * it, and does nothing when the list is empty.
 */
using System;
using System.Collections.Generic;
using SymeZa.Explorador.FromTo.Factories;
using SymeZa.Explorador.FromTo.FrontEnd;
using System.Windows.Forms;
using SymeZa.VSA;

namespace SymeZa.Explorador.FromTo
{
    public class FromToManager
    {
        static FromToManager m_manager;
        bool m_processFromTo;

        Dictionary<string, FromTo> m_fromToCollection;
        List<FromTo> m_usedFromTo;

        public static FromToManager GetInstance()
        {
            // The builder runs only on the first call; later calls return the same instance.
            if (m_manager == null)
            {
                m_manager = new FromToManager();
                new FromToManagerBuilder().Build(m_manager);
            }
            return m_manager;
        }

        public bool ProcessFromTo
        {
            get { return m_processFromTo; }
            set { m_processFromTo = value; }
        }

        public Dictionary<string, FromTo> FromToCollection
        {
            get
            {
                if (m_fromToCollection == null)
                {
                    m_fromToCollection = new Dictionary<string, FromTo>(StringComparer.InvariantCultureIgnoreCase);
                }
                return m_fromToCollection;
            }
        }

        public List<FromTo> UsedFromTo
        {
            get
            {
                if (m_usedFromTo == null)
                {
                    m_usedFromTo = new List<FromTo>();
                }
                return m_usedFromTo;
            }
        }

        public void ResetUsedFromTo()
        {
            // Dropping the list lets the UsedFromTo getter create a fresh empty one on its next
            // access.
            m_usedFromTo = null;
        }

        public void ShowWarningUsedFromTo()
        {
            if (UsedFromTo.Count == 0)
            {
                return;
            }
            using (FormUsedFromTo form = new FormUsedFromTo(UsedFromTo))
            {
                // If the main form is not registered, formMain is null and the dialog opens
                // without an owner.
                Form formMain = VSARuntime.GetRuntime().ObterInstanciaObjeto("FormularioPrincipal") as Form;
                form.ShowDialog(formMain);
            }
            this.ResetUsedFromTo();
        }
    }
}
