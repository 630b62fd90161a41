/*
 * A two-list picker control: the left ListView shows the options that can still be chosen and the
 * right one shows the chosen options, in order. Each ListViewItem keeps its option object in Tag.
 * LoadProperties fills both lists from a fixed catalogue built in the constructor, and
 * GetSelectedProperties reads the right list's Tags back in display order. Plain options move
 * across between the lists; attribute, reference and extra information entries instead open a
 * dialog and add new options built from its result. LoadProperties, add and remove raise
 * SelectionChanged, but moving items up or down does not.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using SymeZa.Atributos;
using SymeZa.Explorador.Lister.Base;

namespace SymeZa.Explorador.Lister.Wizard
{
	public class PropertiesSelector : UserControl
	{
		/// <summary>
		/// Catalogue in its fixed display order. ReinsertAvailableItem uses each option's index
		/// here to put removed items back in the same order.
		/// </summary>
		private List<AbstractListerPropertiesOptions> m_availableProperties;

		/// <summary>
		/// Created on first use, then reused: later reference picks reinitialize the same dialog
		/// instead of building a new one.
		/// </summary>
		private EntityReferencesSelector m_referencesSelector;

		private IContainer components;
		private TableLayoutPanel tlp_main;
		private TableLayoutPanel tlp_addRemove;
		private Button btn_remove;
		private Button btn_add;
		private TableLayoutPanel tlp_upDown;
		private Button btn_down;
		private Button btn_up;
		private ListView lst_availableProperties;
		private ListView lst_selectedsProperties;
		private ColumnHeader cln_availableProperties;
		private ColumnHeader cln_selectedProperties;

		private List<AbstractListerPropertiesOptions> AvailableProperties{
			get{return m_availableProperties;}
			set{m_availableProperties = value;}
		}

		public Int32 SelectionCount {
			get {return lst_selectedsProperties.Items.Count;}
		}

		private EntityReferencesSelector ReferencesSelector {
			get { return m_referencesSelector; }
			set { m_referencesSelector = value; }
		}

		public PropertiesSelector()
		{
			InitializeComponent();
			InitializeAvailableProperties();
		}

		/// <summary>
		/// Builds the catalogue: the twelve simple options in the order listed, then margin,
		/// attribute, reference and extra information entries. The attribute and reference entries
		/// are created with null and only serve as triggers for their dialogs. Converting each enum
		/// value to Int32 and casting it back yields the same value.
		/// </summary>
		private void InitializeAvailableProperties() {
			ListerSimplePropertiesOptionsEnum[] simpleOptions = 
			{
				ListerSimplePropertiesOptionsEnum.Image,
				ListerSimplePropertiesOptionsEnum.ID,
				ListerSimplePropertiesOptionsEnum.Abbreviation,
				ListerSimplePropertiesOptionsEnum.Description,
				ListerSimplePropertiesOptionsEnum.Width,
				ListerSimplePropertiesOptionsEnum.Height,
				ListerSimplePropertiesOptionsEnum.Depth,
				ListerSimplePropertiesOptionsEnum.Dimension,
				ListerSimplePropertiesOptionsEnum.ModelPath,
				ListerSimplePropertiesOptionsEnum.CompleteReference,
				ListerSimplePropertiesOptionsEnum.Price,
				ListerSimplePropertiesOptionsEnum.MeasureUnity
			};
			this.AvailableProperties = new List<AbstractListerPropertiesOptions>(simpleOptions.Length);
			foreach (var ap in simpleOptions) {
				var option = Convert.ToInt32(ap);
				this.AvailableProperties.Add(new ListerSimplePropertiesOptions((ListerSimplePropertiesOptionsEnum)option));
			}
			this.AvailableProperties.Add(new ListerMarginPropertiesOptions());
			this.AvailableProperties.Add(new ListerAttributePropertiesOptions(null));
			this.AvailableProperties.Add(new ListerReferencePropertiesOptions(null));
			this.AvailableProperties.Add(new ListerExtraInformationPropertiesOptions());
		}

		/// <summary>
		/// A null argument leaves every catalogue entry available and nothing selected. Otherwise
		/// an entry stays off the left list when List.Contains finds an equal option in the
		/// argument. Every passed option goes to the right list in the given order, even one absent
		/// from the catalogue.
		/// </summary>
		public void LoadProperties(List<AbstractListerPropertiesOptions> propertiesOptions) {
			this.lst_selectedsProperties.BeginUpdate();
			this.lst_availableProperties.BeginUpdate();
			this.lst_availableProperties.Items.Clear();
			this.lst_selectedsProperties.Items.Clear();
			foreach (var ap in this.AvailableProperties) {
				if(propertiesOptions == null || !propertiesOptions.Contains(ap)) {
					AddProperty(ap, this.lst_availableProperties);
				}
			}
			if (propertiesOptions != null) {
				foreach (var p in propertiesOptions) {
					AddProperty(p, this.lst_selectedsProperties);
				}
			}
			// A width of -1 sizes each header-less column to its longest item.
			this.cln_availableProperties.Width = -1;
			this.cln_selectedProperties.Width = -1;
			this.lst_availableProperties.EndUpdate();
			this.lst_selectedsProperties.EndUpdate();
			FireSelectionChanged();
		}

		public List<AbstractListerPropertiesOptions> GetSelectedProperties() {
			List<AbstractListerPropertiesOptions> properties = new List<AbstractListerPropertiesOptions>(this.lst_selectedsProperties.Items.Count);
			foreach (ListViewItem item in this.lst_selectedsProperties.Items) {
				properties.Add(item.Tag as AbstractListerPropertiesOptions);
			}
			return properties;
		}

		public event EventHandler SelectionChanged;

		/// <summary>
		/// The null check lets the event fire when nothing is subscribed.
		/// </summary>
		private void FireSelectionChanged() {
			if(SelectionChanged != null) {
				SelectionChanged(this, EventArgs.Empty);
			}
		}

		private void AddProperty(AbstractListerPropertiesOptions property, ListView list) {
			list.Items.Add(CreateItem(property));
		}

		private ListViewItem CreateItem(AbstractListerPropertiesOptions property) {
			return new ListViewItem {
				Text = property.ToString(),
				Tag = property
			};
		}

		/// <summary>
		/// Clamps an index that is too large to the last item, so index 5 in a 3-item list selects
		/// index 2. An empty list gives -1, and the method returns with nothing selected.
		/// </summary>
		private void SelectIndex(Int32 index, ListView list) {
			if(index >= list.Items.Count) {
				index = list.Items.Count - 1;
			}
			if(index < 0) {
				return;
			}
			list.SelectedIndices.Clear();
			list.SelectedIndices.Add(index);
		}

		private void btn_add_Click(object sender, EventArgs e) {
			AddPropertyOption();
		}

		/// <summary>
		/// Shared by the add button and a double-click on the left list. The first selected index
		/// is saved before items move, so the item that slides into that slot becomes selected. The
		/// newest entry, the last one in the right list, is then selected.
		/// </summary>
		private void AddPropertyOption() {
			if (this.lst_availableProperties.SelectedIndices.Count <= 0) {
				return;
			}
			this.lst_selectedsProperties.BeginUpdate();
			this.lst_availableProperties.BeginUpdate();
			var index = this.lst_availableProperties.SelectedIndices[0];
			foreach (ListViewItem item in this.lst_availableProperties.SelectedItems){
				AddPropertyOption(item);
			}
			this.cln_selectedProperties.Width = -1;
			this.lst_availableProperties.EndUpdate();
			this.lst_selectedsProperties.EndUpdate();
			SelectIndex(index, this.lst_availableProperties);
			SelectIndex(lst_selectedsProperties.Items.Count - 1, lst_selectedsProperties);
			FireSelectionChanged();
		}

		/// <summary>
		/// Dispatches on the Tag's type. Only the final branch moves the item out of the left list;
		/// the dialog branches leave their entry there so it can be picked again.
		/// </summary>
		private void AddPropertyOption(ListViewItem item) {
			if(item.Tag is ListerAttributePropertiesOptions) {
				AddPropertyOption_Attribute(item);
			} else if(item.Tag is ListerReferencePropertiesOptions) {
				AddPropertyOption_Reference(item);
			} else if(item.Tag is ListerExtraInformationPropertiesOptions) {
				AddPropertyOption_ExtraInformation(item);
			} else {
				// The same ListViewItem object is moved. WinForms allows an item in only one
				// ListView at a time, so it must be removed before it is added.
				this.lst_availableProperties.Items.Remove(item);
				this.lst_selectedsProperties.Items.Add(item);
			}

		}

		/// <summary>
		/// Passes the attributes already chosen to the dialog. Cancelling leaves both lists
		/// unchanged; after OK, each returned attribute becomes a new option at the end of the
		/// right list.
		/// </summary>
		private void AddPropertyOption_Attribute(ListViewItem item) {
			List<AtributoDefinicao> selectedAttributes = GetSelectedAttributes();
			EntityAttributesSelector selector = new EntityAttributesSelector(selectedAttributes);
			var dialogResult = selector.ShowDialog(this);
			if(dialogResult != DialogResult.OK) {
				return;
			}
			var attributes = selector.GetSelectedAttributes();
			foreach (var attribute in attributes) {
				this.AddProperty(new ListerAttributePropertiesOptions(attribute), this.lst_selectedsProperties);
			}
		}

		private void AddPropertyOption_Reference(ListViewItem item) {
			var selectedReferences = this.GetSelectedReferences();
			// The collection handed to the dialog is built fresh on each call. It holds the chosen
			// references plus one extra reference built from "COMPLETE", which is not added to the
			// right list itself.
			selectedReferences.Add(new ProposedReference("COMPLETE"));
			if (this.ReferencesSelector == null) {
				this.ReferencesSelector = new EntityReferencesSelector(selectedReferences);
			} else {
				this.ReferencesSelector.InitializeReferences(selectedReferences);
			}
			var dialogResult = this.ReferencesSelector.ShowDialog(this);
			if (dialogResult != DialogResult.OK) {
				return;
			}
			var references = this.ReferencesSelector.GetSelectedReferences();
			foreach (ProposedReference reference in references) {
				this.AddProperty(new ListerReferencePropertiesOptions(reference), this.lst_selectedsProperties);
			}
		}

		/// <summary>
		/// A new dialog is built each time, with no earlier choices passed in. The options it
		/// returns are appended unchanged.
		/// </summary>
		private void AddPropertyOption_ExtraInformation(ListViewItem item) {
			ExtraInformationSelector selector = new ExtraInformationSelector();
			var dialogResult = selector.ShowDialog(this);
			if (dialogResult != DialogResult.OK) {
				return;
			}
			var options = selector.GetSelectedExtraInformation();
			foreach (var option in options) {
				this.AddProperty(option, this.lst_selectedsProperties);
			}
		}
		/// <summary>
		/// Returns the Attribute of each attribute option, in right-list order.
		/// </summary>
		private List<AtributoDefinicao> GetSelectedAttributes() {
			List<AtributoDefinicao> attributes = new List<AtributoDefinicao>();
			foreach(ListViewItem item in this.lst_selectedsProperties.Items) {
				if(item.Tag is ListerAttributePropertiesOptions) {
					attributes.Add((item.Tag as ListerAttributePropertiesOptions).Attribute);
				}
			}
			return attributes;
		}

		private ProposedReferenceCollection GetSelectedReferences() {
			var references = new ProposedReferenceCollection();
			foreach (ListViewItem item in this.lst_selectedsProperties.Items) {
				if (item.Tag is ListerReferencePropertiesOptions) {
					references.Add((item.Tag as ListerReferencePropertiesOptions).Reference);
				}
			}
			return references;
		}

		/// <summary>
		/// Also wired to a double-click on the right list. After removal the selection returns to
		/// the first removed position, clamped by SelectIndex. For example, removing index 3 of 4
		/// items selects the new last item, index 2.
		/// </summary>
		private void btn_remove_Click(object sender, EventArgs e) {
			if (this.lst_selectedsProperties.SelectedIndices.Count <= 0) {
				return;
			}
			this.lst_selectedsProperties.BeginUpdate();
			this.lst_availableProperties.BeginUpdate();
			var index = this.lst_selectedsProperties.SelectedIndices[0];
			foreach (ListViewItem item in this.lst_selectedsProperties.SelectedItems) {
				this.lst_selectedsProperties.Items.Remove(item);
				// Attribute, reference and extra information entries never leave the available list
				// when chosen; each pick adds a new option. Removing such an option therefore must
				// not put a copy back.
				if(!(item.Tag is ListerAttributePropertiesOptions) && 
					!(item.Tag is ListerReferencePropertiesOptions) &&
					!(item.Tag is ListerExtraInformationPropertiesOptions)) {
					ReinsertAvailableItem(item);
				}
			}

			this.lst_availableProperties.EndUpdate();
			this.lst_selectedsProperties.EndUpdate();
			SelectIndex(index, this.lst_selectedsProperties);
			FireSelectionChanged();
		}

		/// <summary>
		/// Inserts the item before the first left-list entry whose catalogue index is greater than
		/// its own, and appends it when there is none. Example: left entries with catalogue indices
		/// 0, 3, 5 and an item with index 4 give an insert at position 2, before 5. An item not in
		/// the catalogue gets -1 and lands at the top.
		/// </summary>
		private void ReinsertAvailableItem(ListViewItem item) {
			var itemIndex = this.AvailableProperties.IndexOf(item.Tag as AbstractListerPropertiesOptions);
			for (int i = 0; i < this.lst_availableProperties.Items.Count; i++) {
				var tempValueIndex = this.AvailableProperties.IndexOf(this.lst_availableProperties.Items[i].Tag as AbstractListerPropertiesOptions);
				if(tempValueIndex > itemIndex) {
					this.lst_availableProperties.Items.Insert(i, item);
					return;
				}
			}
			this.lst_availableProperties.Items.Add(item);
		}

		/// <summary>
		/// Returns the Tag options of the list's selected items, in selection order.
		/// </summary>
		private List<AbstractListerPropertiesOptions> GetSelectedItems(ListView listView) {
			return GetSelectedItems(listView.SelectedItems);
		}

		private List<AbstractListerPropertiesOptions> GetSelectedItems(ListView.SelectedListViewItemCollection selectedItems) {
			var list = new List<AbstractListerPropertiesOptions>(selectedItems.Count);
			foreach (ListViewItem item in selectedItems) {
				list.Add(item.Tag as AbstractListerPropertiesOptions);
			}
			return list;
		}

		private void btn_up_Click(object sender, EventArgs e) {
			ChangeSelectedItemsPosition(-1);
		}

		private void btn_down_Click(object sender, EventArgs e) {
			ChangeSelectedItemsPosition(1);
		}

		/// <summary>
		/// A factor of -1 moves items up and +1 moves them down. Items are handled from the top
		/// when moving up and from the bottom when moving down, so moved items never pass each
		/// other. Example: moving items 2 and 3 up takes 2 to 1, then 3 to 2. The button state
		/// keeps the first selected item off index 0 before an up move and the last off the end
		/// before a down move. Afterwards each selected item's new Index is added to the selection
		/// again.
		/// </summary>
		private void ChangeSelectedItemsPosition(Int32 factor) {
			this.lst_selectedsProperties.BeginUpdate();
			var selectedItems = this.lst_selectedsProperties.SelectedItems;
			var i = (factor < 0)? 0 : selectedItems.Count - 1;
			do
			{
				var item = selectedItems[i];
				var currIndex = this.lst_selectedsProperties.Items.IndexOf(item);
				this.lst_selectedsProperties.Items.RemoveAt(currIndex);
				this.lst_selectedsProperties.Items.Insert(currIndex + factor, item);
				i += -Math.Sign(factor);
			}while(i >= 0 && i < selectedItems.Count);
			this.lst_selectedsProperties.EndUpdate();
			foreach (ListViewItem item in selectedItems) {
				this.lst_selectedsProperties.SelectedIndices.Add(item.Index);
			}
		}

		private void lst_availableProperties_SelectedIndexChanged(object sender, EventArgs e) {
			this.btn_add.Enabled = this.lst_availableProperties.SelectedItems.Count > 0;
		}

		/// <summary>
		/// Remove needs any selection. Up also needs the first selected index above 0, and down
		/// needs the last selected index below the end. With 5 items and 0 and 2 selected, up is
		/// disabled and down is enabled.
		/// </summary>
		private void lst_selectedsProperties_SelectedIndexChanged(object sender, EventArgs e) {
			var canMove = this.lst_selectedsProperties.SelectedItems.Count > 0;
			var canMoveDown = canMove;
			this.btn_remove.Enabled = canMove;
			if (canMove) {
				canMove &= (this.lst_selectedsProperties.SelectedIndices[0] > 0);
				canMoveDown &= (this.lst_selectedsProperties.SelectedIndices[this.lst_selectedsProperties.SelectedIndices.Count - 1] < (this.lst_selectedsProperties.Items.Count - 1));
			}
			this.btn_up.Enabled = canMove;
			this.btn_down.Enabled = canMoveDown;
		}

		private void lst_availableProperties_DoubleClick(object sender, EventArgs e) {
			AddPropertyOption();
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Four columns: the lists sit in columns 0 and 2 at 50% width each, and the auto-sized
		/// button panels sit in 1 and 3. All four buttons start disabled until the selection
		/// handlers enable them.
		/// </summary>
		private void InitializeComponent() {
			ComponentResourceManager resources = new ComponentResourceManager(typeof(PropertiesSelector));
			this.tlp_main = new TableLayoutPanel();
			this.tlp_addRemove = new TableLayoutPanel();
			this.btn_remove = new Button();
			this.btn_add = new Button();
			this.tlp_upDown = new TableLayoutPanel();
			this.btn_down = new Button();
			this.btn_up = new Button();
			this.lst_availableProperties = new ListView();
			this.lst_selectedsProperties = new ListView();
			this.cln_availableProperties = new ColumnHeader();
			this.cln_selectedProperties = new ColumnHeader();
			this.tlp_main.SuspendLayout();
			this.tlp_addRemove.SuspendLayout();
			this.tlp_upDown.SuspendLayout();
			this.SuspendLayout();
			// 
			// tlp_main
			// 
			this.tlp_main.ColumnCount = 4;
			this.tlp_main.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			this.tlp_main.ColumnStyles.Add(new ColumnStyle());
			this.tlp_main.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			this.tlp_main.ColumnStyles.Add(new ColumnStyle());
			this.tlp_main.Controls.Add(this.tlp_addRemove, 1, 0);
			this.tlp_main.Controls.Add(this.tlp_upDown, 3, 0);
			this.tlp_main.Controls.Add(this.lst_availableProperties, 0, 0);
			this.tlp_main.Controls.Add(this.lst_selectedsProperties, 2, 0);
			this.tlp_main.Dock = DockStyle.Fill;
			this.tlp_main.Location = new Point(0, 0);
			this.tlp_main.Name = "tlp_main";
			this.tlp_main.RowCount = 2;
			this.tlp_main.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
			this.tlp_main.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
			this.tlp_main.Size = new Size(467, 283);
			this.tlp_main.TabIndex = 0;
			// 
			// tlp_addRemove
			// 
			this.tlp_addRemove.ColumnCount = 1;
			this.tlp_addRemove.ColumnStyles.Add(new ColumnStyle());
			this.tlp_addRemove.Controls.Add(this.btn_remove, 0, 1);
			this.tlp_addRemove.Controls.Add(this.btn_add, 0, 0);
			this.tlp_addRemove.Dock = DockStyle.Fill;
			this.tlp_addRemove.Location = new Point(201, 3);
			this.tlp_addRemove.Name = "tlp_addRemove";
			this.tlp_addRemove.RowCount = 2;
			this.tlp_main.SetRowSpan(this.tlp_addRemove, 2);
			this.tlp_addRemove.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
			this.tlp_addRemove.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
			this.tlp_addRemove.Size = new Size(29, 277);
			this.tlp_addRemove.TabIndex = 1;
			// 
			// btn_remove
			// 
			this.btn_remove.Enabled = false;
			this.btn_remove.Image = (Image)resources.GetObject("btn_remove.Image");
			this.btn_remove.Location = new Point(3, 141);
			this.btn_remove.Name = "btn_remove";
			this.btn_remove.Size = new Size(23, 23);
			this.btn_remove.TabIndex = 1;
			this.btn_remove.UseVisualStyleBackColor = true;
			this.btn_remove.Click += new EventHandler(this.btn_remove_Click);
			// 
			// btn_add
			// 
			this.btn_add.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.btn_add.Enabled = false;
			this.btn_add.Image = (Image)resources.GetObject("btn_add.Image");
			this.btn_add.Location = new Point(3, 112);
			this.btn_add.Name = "btn_add";
			this.btn_add.Size = new Size(23, 23);
			this.btn_add.TabIndex = 0;
			this.btn_add.UseVisualStyleBackColor = true;
			this.btn_add.Click += new EventHandler(this.btn_add_Click);
			// 
			// tlp_upDown
			// 
			this.tlp_upDown.ColumnCount = 1;
			this.tlp_upDown.ColumnStyles.Add(new ColumnStyle());
			this.tlp_upDown.Controls.Add(this.btn_down, 0, 1);
			this.tlp_upDown.Controls.Add(this.btn_up, 0, 0);
			this.tlp_upDown.Location = new Point(434, 3);
			this.tlp_upDown.Name = "tlp_upDown";
			this.tlp_upDown.RowCount = 2;
			this.tlp_main.SetRowSpan(this.tlp_upDown, 2);
			this.tlp_upDown.RowStyles.Add(new RowStyle());
			this.tlp_upDown.RowStyles.Add(new RowStyle());
			this.tlp_upDown.Size = new Size(29, 60);
			this.tlp_upDown.TabIndex = 2;
			// 
			// btn_down
			// 
			this.btn_down.Enabled = false;
			this.btn_down.Image = (Image)resources.GetObject("btn_down.Image");
			this.btn_down.Location = new Point(3, 32);
			this.btn_down.Name = "btn_down";
			this.btn_down.Size = new Size(23, 23);
			this.btn_down.TabIndex = 1;
			this.btn_down.UseVisualStyleBackColor = true;
			this.btn_down.Click += new EventHandler(this.btn_down_Click);
			// 
			// btn_up
			// 
			this.btn_up.Enabled = false;
			this.btn_up.Image = (Image)resources.GetObject("btn_up.Image");
			this.btn_up.Location = new Point(3, 3);
			this.btn_up.Name = "btn_up";
			this.btn_up.Size = new Size(23, 23);
			this.btn_up.TabIndex = 0;
			this.btn_up.UseVisualStyleBackColor = true;
			this.btn_up.Click += new EventHandler(this.btn_up_Click);
			// 
			// lst_availableProperties
			// 
			this.lst_availableProperties.Alignment = ListViewAlignment.Default;
			this.lst_availableProperties.Columns.AddRange(new ColumnHeader[] { this.cln_availableProperties });
			this.lst_availableProperties.Dock = DockStyle.Fill;
			this.lst_availableProperties.HeaderStyle = ColumnHeaderStyle.None;
			this.lst_availableProperties.HideSelection = false;
			this.lst_availableProperties.Location = new Point(3, 3);
			this.lst_availableProperties.Name = "lst_availableProperties";
			this.tlp_main.SetRowSpan(this.lst_availableProperties, 2);
			this.lst_availableProperties.ShowItemToolTips = true;
			this.lst_availableProperties.Size = new Size(192, 277);
			this.lst_availableProperties.TabIndex = 3;
			this.lst_availableProperties.UseCompatibleStateImageBehavior = false;
			this.lst_availableProperties.View = View.Details;
			this.lst_availableProperties.DoubleClick += new EventHandler(this.lst_availableProperties_DoubleClick);
			this.lst_availableProperties.SelectedIndexChanged += new EventHandler(this.lst_availableProperties_SelectedIndexChanged);
			// 
			// lst_selectedsProperties
			// 
			this.lst_selectedsProperties.Alignment = ListViewAlignment.Default;
			this.lst_selectedsProperties.Columns.AddRange(new ColumnHeader[] { this.cln_selectedProperties });
			this.lst_selectedsProperties.Dock = DockStyle.Fill;
			this.lst_selectedsProperties.HeaderStyle = ColumnHeaderStyle.None;
			this.lst_selectedsProperties.HideSelection = false;
			this.lst_selectedsProperties.Location = new Point(236, 3);
			this.lst_selectedsProperties.Name = "lst_selectedsProperties";
			this.tlp_main.SetRowSpan(this.lst_selectedsProperties, 2);
			this.lst_selectedsProperties.ShowItemToolTips = true;
			this.lst_selectedsProperties.Size = new Size(192, 277);
			this.lst_selectedsProperties.TabIndex = 4;
			this.lst_selectedsProperties.UseCompatibleStateImageBehavior = false;
			this.lst_selectedsProperties.View = View.Details;
			this.lst_selectedsProperties.DoubleClick += new EventHandler(this.btn_remove_Click);
			this.lst_selectedsProperties.SelectedIndexChanged += new EventHandler(this.lst_selectedsProperties_SelectedIndexChanged);
			// 
			// cln_availableProperties
			// 
			this.cln_availableProperties.Text = "";
			// 
			// cln_selectedProperties
			// 
			this.cln_selectedProperties.Text = "";
			// 
			// PropertiesSelector
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.tlp_main);
			this.MinimumSize = new Size(230, 88);
			this.Name = "PropertiesSelector";
			this.Size = new Size(467, 283);
			this.tlp_main.ResumeLayout(false);
			this.tlp_addRemove.ResumeLayout(false);
			this.tlp_upDown.ResumeLayout(false);
			this.ResumeLayout(false);
		}

	}
}
