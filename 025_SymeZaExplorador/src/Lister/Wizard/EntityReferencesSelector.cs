/*
 * A selection dialog for proposed references that does not hide the add/remove toolbar and
 * overrides the base form's add, edit and remove hooks, so entries can be created, renamed and
 * deleted. InitializeReferences fills the list from a cached collection. On first use it loads
 * that cache only if the user agrees to a library search. The hooks write straight back into the
 * same cache, and GetSelectedReferences builds a fresh collection from the selected items' Tags.
 */
using System.Windows.Forms;
using SymeZa.Explorador.Lister.Base;
using SymeZa.Janelas;

namespace SymeZa.Explorador.Lister.Wizard
{
    public class EntityReferencesSelector : AbstractSelectorForm
    {
        private const string REFERENCE_SELECTOR = "wnd_title_referenceSelector";
        private const string SELECT_PROPOSED_REFERENCES = "wnd_text_selectProposedReferences";
        private const string ADD_PROPOSED_REFERENCE = "wnd_text_addProposedReference";
        private const string REMOVE_PROPOSED_REFERENCE = "wnd_text_removeProposedReference";
        private const string OK = "wnd_text_ok";
        private const string CANCEL = "wnd_text_cancel";

        private const string WAIT = "wnd_message_wait";
        private const string SEARCH_LIBRARIES = "wnd_message_searchLibraries";
        private const string SEARCHING_LIBRARIES = "wnd_message_searchingLibraries";

        /// <summary>
        /// Cache of all proposed references. It stays null until the first InitializeReferences
        /// call decides how to fill it.
        /// </summary>
        private ProposedReferenceCollection m_references;

        public EntityReferencesSelector() : this ( null ) { }

        public EntityReferencesSelector(ProposedReferenceCollection unavailableReferences)
        {
            InitializeReferences( unavailableReferences );
        }

        private ProposedReferenceCollection References
        {
            get { return m_references; }
            set { m_references = value; }
        }

        public ProposedReferenceCollection GetSelectedReferences()
        {
            var returnObject = new ProposedReferenceCollection ( );
            // Each Tag is the ProposedReference attached by CreateItem, so renames made through
            // ExecuteAfterEdit show up in the returned objects.
            foreach ( ListViewItem item in lst_attributes.SelectedItems )
            {
                returnObject.Add( item.Tag as ProposedReference );
            }
            return returnObject;
        }

        public void InitializeReferences ( ProposedReferenceCollection unavailableReferences)
        {
            lst_attributes.Items.Clear();

            // The field starts null, so the constructor always asks the user. Later calls reuse
            // the cache and skip both the prompt and the search.
            if ( References == null )
            {
                if ( MessageBox.Show ( Translate ( SEARCH_LIBRARIES ), Translate ( REFERENCE_SELECTOR ), MessageBoxButtons.YesNo, MessageBoxIcon.Question ) != DialogResult.Yes )
                {
                    // Declining leaves an empty collection, so the list starts empty but new
                    // entries can still be added.
                    References = new ProposedReferenceCollection ( );
                }
                else
                {
                    // The wait message is shown before the search and hidden once the getter
                    // returns.
                    FormMessage.GetFormMessage().Show ( null, Translate(WAIT), Translate ( SEARCHING_LIBRARIES ) );
                    References = ProposedReferencesGetter.GetProposedReferences ( );
                    FormMessage.GetFormMessage().Hide();
                }
            }

            foreach ( ProposedReference reference in References )
            {
                // Excluded references are matched with the collection's Contains. They stay in the
                // cache but are not listed.
                if ( unavailableReferences == null || ! unavailableReferences.Contains ( reference ) )
                {
                    lst_attributes.Items.Add ( CreateItem ( reference ) );
                }
                // A width of -1 sizes the column to its longest item. This runs once per
                // reference, so an empty collection leaves the width unchanged.
                cln_base.Width = -1;
            }
        }

        protected override ListViewItem CreateNewItem()
        {
            // A new entry starts with an empty ID and goes into the cache at once, so later calls
            // to InitializeReferences still include it.
            var item = new ProposedReference( string.Empty );
            References.Add ( item );
            return CreateItem ( item );
        }

        protected override void ExecuteAfterEdit(ListViewItem item, string newText)
        {
            var attr = item.Tag as ProposedReference;
            // The edited label text becomes the reference ID.
            attr.ReferenceId = newText;
        }

        protected override void ExecuteRemove(ListViewItem item)
        {
            // Removing the reference from the cache keeps it from reappearing when
            // InitializeReferences runs again.
            References.Remove ( item.Tag as ProposedReference );
        }


        private ListViewItem CreateItem ( ProposedReference reference )
        {
            return new ListViewItem
                       {
                           Text = reference.ToString ( ),
                           Tag = reference
                       };
        }

        protected override void Translate()
        {
            Text = Translate ( REFERENCE_SELECTOR );
            lbl_information.Text = Translate ( SELECT_PROPOSED_REFERENCES );
            tsb_add.ToolTipText = Translate( ADD_PROPOSED_REFERENCE );
            tsb_remove.ToolTipText = Translate( REMOVE_PROPOSED_REFERENCE );
            btn_ok.Text = Translate ( OK );
            btn_cancel.Text = Translate ( CANCEL );
        }
    }
}
