using System;

namespace SymeZa.Explorador.Lister.Base
{
	/// <summary>
	/// Which items a template lists; the price options narrow the budgeted items.
	/// </summary>
	[Flags]
	public enum ListerGeneralOptions
	{
		None = 0,
		BudgetedItems = 1,
		NotBudgetedItems = 2,
		ItemsWithPrice = 4,
		ItemsWithoutPrice = 8,
		// The listers ask for the budgeted and the not budgeted items under these names.
		Budgeted = BudgetedItems,
		NotBudgeted = NotBudgetedItems
	}
}
