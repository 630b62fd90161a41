/*
 * Lists a collection of explorer items as nested blocks. Each group that passes the hidden-item
 * check becomes a block holding its children, each non-group item is passed to the child lister,
 * and listing stops once Cancel is set. Nothing is listed unless the general options include
 * Budgeted or NotBudgeted. The budget helpers treat an item as budgeted according to a Calculated
 * attribute found on the item or its ancestors. Without one, they fall back to the default value
 * of the global Calculated attribute definition, which is computed once per lister.
 */
using SymeZa.Explorador.Lister.Base;
using SymeZa.XML;
using SymeZa.Atributos;

namespace SymeZa.Explorador.Lister
{
	public class ItemExpLister : AbstractSimpleLister
	{
		private const string GLOBAL_ATTRIBUTE = "entidade";
		private const string CALCULATED_ATTRIBUTE = "Calculated";
		
		private const string ATTRIBUTES_NODE = "ATTRIBUTES";
		private const string ATTRIBUTE_NODE = "ATTRIBUTE";
		private const string ATTRIBUTE_ID = "ID";
		private const string ATTRIBUTE_VALUE = "VALUE";

		private const string BUDGET_NODE = "BUDGET";
		private const string INFORMATION_NODE = "INFORMATION";
		
		private ListerGeneralOptions m_generalOptions;
		public override ListerGeneralOptions GeneralOptions {
			get {
				return m_generalOptions;
			}
			set {
				m_generalOptions = value;
				// Both flags are recomputed on every assignment, including the one made by the
				// constructor, so they always match the current options.
				m_hasBudgetedCondition = (ListerGeneralOptions.Budgeted & GeneralOptions) == ListerGeneralOptions.Budgeted;
				m_hasNotBudgetedCondition = (ListerGeneralOptions.NotBudgeted & GeneralOptions) == ListerGeneralOptions.NotBudgeted;
			}
		}
		
		private bool m_useHiddenItems;
		public bool UseHiddenItems {
			get { return m_useHiddenItems; }
			set { m_useHiddenItems = value; }
		}
		
		private bool m_hasBudgetedCondition;
		private bool m_hasNotBudgetedCondition;
		
		private bool HasBudgetedCondition {
			get { return m_hasBudgetedCondition ; }
		}
		
		private bool HasNotBudgetedCondition {
			get { return m_hasNotBudgetedCondition; }
		}
		
		/// <summary>
		/// Null means not computed yet; the first read fills it, and later reads reuse it for the
		/// life of this lister.
		/// </summary>
		private bool? m_globalBudgetedAttributeValue = null;
		private bool GlobalBudgetedAttributeValue {
			get {
				if (!m_globalBudgetedAttributeValue.HasValue) {
					m_globalBudgetedAttributeValue = GetGlobalBudgetedAttributeValue();
				}
				return m_globalBudgetedAttributeValue.Value;
			}
		}
		
		public ItemExpLister(ListerGeneralOptions generalOptions, bool useHiddenItems)
		{
			GeneralOptions = generalOptions;
			UseHiddenItems = useHiddenItems;
		}
		
		public override bool CanDoList(object value)
		{
			return value is ItemExploradorCollection;
		}
		
		public override void DoList(object value, SymeZa.Explorador.Lister.Base.IListerOut listerOut, SymeZa.Explorador.Lister.Base.ListerGeneralOptions options)
		{
			// The flags come from the constructor or an earlier GeneralOptions assignment, not
			// from the options argument. With neither flag set, nothing is written, not even group
			// blocks.
			if (!HasBudgetedCondition && !HasNotBudgetedCondition) {
				return;
			}
			
			DoList(value as ItemExploradorCollection, listerOut, options);
		}
		
		public override void FlushData()
		{
			// NÃ£o possui.
		}
		
		private void DoList(ItemExploradorCollection items, SymeZa.Explorador.Lister.Base.IListerOut listerOut, SymeZa.Explorador.Lister.Base.ListerGeneralOptions options)
		{
			GrupoExp childAsGroup;
			
			foreach(ItemExplorador item in items) {
				
				childAsGroup = item as GrupoExp;
				
				if (childAsGroup != null) {
					
					if (CanDoList_Group(item)) {
						DoList_Group(childAsGroup, listerOut, options);
					}
					
					// Runs after every group, including groups skipped as hidden.
					FlushDataOnChildLister();
					
				} else {
					
					CallChildLister(item, listerOut, options);
				}
				
				// Cancel is checked after each item. A return from a nested call still lets the
				// enclosing DoList_Group close its block before the outer loop checks Cancel
				// again.
				if (Cancel) {
					return;
				}
			}
			
		}
		
		private void DoList_Group(GrupoExp group, SymeZa.Explorador.Lister.Base.IListerOut listerOut, SymeZa.Explorador.Lister.Base.ListerGeneralOptions options)
		{
			listerOut.BeginBlock();
			listerOut.SendData(group);
			
			DoList(group.Filhos, listerOut, options);
			
			listerOut.EndBlock();
		}
		
		private bool CanDoList_Group(ItemExplorador item)
		{
			// When hidden items are allowed, the indexer is not consulted.
			if (UseHiddenItems) {
				return true;
			}
			
			if (Indexador.Instance.EhOculto(item.Id)) {
				return false;
			}
			
			return true;
		}

		private bool ItemIsBudgeted(ItemExplorador item, Nodo budgetNode)
		{
			// An item counts as budgeted only if a budget node exists, it has an INFORMATION
			// child, and the attribute check then returns true.
			if (budgetNode == null) {
				return false;
			}
			
			if (!budgetNode.Filhos.Exists(INFORMATION_NODE)) {
				return false;
			}
			
			return ItemIsBudgeted_Attribute(item);
		}
		
		private bool ItemIsBudgeted_Attribute(ItemExplorador item)
		{
			// The item's own value wins; the global default is used only when no Calculated
			// attribute is found.
			bool? budgetedAttributeValue = ItemIsBudgeted_GetItemAttributeValue(item);
			
			if (budgetedAttributeValue.HasValue) {
				return budgetedAttributeValue.Value;
			}
			
			return GlobalBudgetedAttributeValue;
		}
		
		private bool? ItemIsBudgeted_GetItemAttributeValue(ItemExplorador item)
		{
			Nodo attributesNode =
				ServicoPegaNodo.GetServicoPegaNodo().PegaNodo(item.Id, ATTRIBUTES_NODE, eTipoBusca.CombinarEntidadeComGrupos);
			
			if (attributesNode == null) {
				return null;
			}
			
			attributesNode = attributesNode.Clone();
			
			// The Calculated attribute found by walking up the parent chain is appended after the
			// item's own attributes, so the loop reaches any Calculated entry of the item's own
			// first.
			Nodo calculatedAttribute = SearchCalculatedAttribute(item);
			
			if (calculatedAttribute != null) {
				attributesNode.Filhos.Add(calculatedAttribute);
			}
			
			// Procura por atributo calculado.
			foreach(Nodo attributeNode in attributesNode.Filhos) {
				
				// The attribute ID is compared ignoring case.
				if (attributeNode.Atributos.Exists(ATTRIBUTE_ID) &&
				    string.Compare(attributeNode.Atributos[ATTRIBUTE_ID].Valor, CALCULATED_ATTRIBUTE, true) == 0 &&
				    attributeNode.Atributos.Exists(ATTRIBUTE_VALUE)) {

					// Converte para booleano.
					if (string.Compare(attributeNode.Atributos[ATTRIBUTE_VALUE].Valor, bool.TrueString, true) != 0 &&
					    string.Compare(attributeNode.Atributos[ATTRIBUTE_VALUE].Valor, bool.FalseString, true) != 0) {
						
						// Any value other than true or false, compared ignoring case, counts as
						// budgeted. For example, "yes" gives true and "FALSE" gives false.
						return true;
					}
					
					return string.Compare(attributeNode.Atributos[ATTRIBUTE_VALUE].Valor, bool.TrueString, true) == 0;
				}
			}
			
			return null;
		}

		private Nodo SearchCalculatedAttribute(ItemExplorador item)
		{
			// The recursion up the parents ends at a null parent, an empty id, or a missing
			// attributes node.
			if (item == null) {
				return null;
			}
			
			if (string.IsNullOrEmpty(item.Id)) {
				return null;
			}
			
			Nodo node = ServicoPegaNodo.GetServicoPegaNodo().PegaNodo(item.Id, ATTRIBUTES_NODE, eTipoBusca.CombinarEntidadeComGrupos);
			
			if (node == null) {
				return null;
			}
			
			if (node.Filhos == null) {
				return null;
			}
			
			// A negative index means this level has no Calculated entry, so the search moves to
			// the parent.
			int idx = node.Filhos.AcharNodoPorAtributo(ATTRIBUTE_ID, CALCULATED_ATTRIBUTE);
			
			if (idx >= 0) {
				return node.Filhos[idx];
			}
			
			return SearchCalculatedAttribute(item.Pai);
		}
		
		private bool GetGlobalBudgetedAttributeValue()
		{
			AtributoDefinicaoColecao attCol = GestorAtributos.GetGestorAtributos().Definicoes[GLOBAL_ATTRIBUTE];
			
			if (attCol == null) {
				return false;
			}
			
			AtributoDefinicao att = attCol[CALCULATED_ATTRIBUTE];
			
			if (att == null) {
				return false;
			}
			
			// A default value that is not a boxed bool counts as false, as do a missing definition
			// collection or a missing definition.
			return att.ValorPadrao is bool && (bool)att.ValorPadrao;
		}
	}
}
