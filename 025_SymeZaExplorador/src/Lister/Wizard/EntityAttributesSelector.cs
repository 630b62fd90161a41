/*
 * A selection dialog that lists entity attribute definitions, leaves out any passed in as
 * unavailable, and hands back the ones the user selected. The constructor hides the add/remove
 * toolbar and turns off label editing, so the list is read-only, and then fills the list once.
 * GetSelectedAttributes reads the selection afterwards, recovering each definition from the item's
 * Tag set in CreateItem.
 */
using System.Windows.Forms;
using SymeZa.Atributos;
using SymeZa.Explorador.Lister.Base;

namespace SymeZa.Explorador.Lister.Wizard
{
    public class EntityAttributesSelector : AbstractSelectorForm
    {
        private const string ATTRIBUTE_SELECTOR = "wnd_title_attributeSelector";
        private const string SELECT_ENTITY_ATTRIBUTES = "wnd_text_selectEntityAttributes";
        private const string OK = "wnd_text_ok";
        private const string CANCEL = "wnd_text_cancel";

        public EntityAttributesSelector() : this(null) { }

        public EntityAttributesSelector(System.Collections.Generic.List<AtributoDefinicao> unavailableAttributes)
        {
            tsp_addRemove.Visible = false;
            lst_attributes.LabelEdit = false;
            InitializeAttributes(unavailableAttributes);
        }

        public System.Collections.Generic.List<AtributoDefinicao> GetSelectedAttributes()
        {
            // Capacity is preset to the selection count. Each Tag holds the AtributoDefinicao
            // attached by CreateItem, so the cast recovers the original object.
            var returnObject = new System.Collections.Generic.List<AtributoDefinicao> ( lst_attributes.SelectedItems.Count );
            foreach ( ListViewItem item in lst_attributes.SelectedItems )
            {
                returnObject.Add(item.Tag as AtributoDefinicao );
            }
            return returnObject;
        }

        private void InitializeAttributes ( System.Collections.Generic.List<AtributoDefinicao> unavailableAttributes)
        {
            // The list is cleared first, so if the getter returns null the dialog shows no
            // attributes.
            lst_attributes.Items.Clear();
            AtributoDefinicaoColecao attributesCollection = EntityAttributesGetter.GetEntityAttributes();
            if (attributesCollection == null) return;
            foreach ( AtributoDefinicao attr in attributesCollection.Collection )
            {
                // A null exclusion list shows every attribute. Otherwise List.Contains compares
                // with the type's Equals, and matching definitions are skipped.
                if ( unavailableAttributes == null || ! unavailableAttributes.Contains( attr ) )
                {
                    lst_attributes.Items.Add( CreateItem( attr ) );
                }
            }
            // A column width of -1 makes the ListView size the column to its longest item.
            cln_base.Width = -1;
        }



        private ListViewItem CreateItem ( AtributoDefinicao attribute )
        {
            // Display text is the name followed by the ID in parentheses: for example, name Cor
            // and ID 7 give "Cor (7)".
            return new ListViewItem
                       {
                           Text = attribute.Nome + " (" + attribute.ID + ")",
                           Tag = attribute
                       };
        }

        protected override void Translate()
        {
            // Each resource key is resolved through the base Translate(string) and applied to the
            // title, the information label and both buttons.
            Text = Translate ( ATTRIBUTE_SELECTOR );
            lbl_information.Text = Translate ( SELECT_ENTITY_ATTRIBUTES );
            btn_ok.Text = Translate ( OK );
            btn_cancel.Text = Translate ( CANCEL );
        }

        #region InitializeComponent

        private void InitializeComponent ( )
        {
            pnl_main.SuspendLayout ( );
            SuspendLayout ( );
            // 
            // EntityAttributesSelector
            // 
            AutoScaleDimensions = new System.Drawing.SizeF ( 6F, 13F );
            ClientSize = new System.Drawing.Size ( 284, 286 );
            Name = "EntityAttributesSelector";
            pnl_main.ResumeLayout ( false );
            pnl_main.PerformLayout ( );
            ResumeLayout ( false );
            PerformLayout ( );
        }

        #endregion
    }
}
