using System.Collections.Generic;

namespace SymeZa.Explorador.Lister.Base
{
	/// <summary>
	/// A lister of one kind of value. What it does not list itself it hands to its child listers,
	/// a chain in which the first that can list the value lists it; an OutLister at the end of the
	/// chain takes any value.
	/// </summary>
	public abstract class AbstractSimpleLister
	{
		private readonly List<AbstractSimpleLister> m_childListers = new List<AbstractSimpleLister>();
		private bool m_cancel;

		public abstract ListerGeneralOptions GeneralOptions { get; set; }

		public List<AbstractSimpleLister> ChildListers
		{
			get { return m_childListers; }
		}

		/// <summary>
		/// Set while listing to stop the walk; the listers that look at it stop after the value
		/// they are on.
		/// </summary>
		public bool Cancel
		{
			get { return m_cancel; }
			set { m_cancel = value; }
		}

		public abstract bool CanDoList(object value);

		public abstract void DoList(object value, IListerOut listerOut, ListerGeneralOptions options);

		/// <summary>
		/// Writes what the lister keeps back until a block ends.
		/// </summary>
		public abstract void FlushData();

		/// <summary>
		/// A value that no child lister can list is left out.
		/// </summary>
		protected void CallChildLister(object value, IListerOut listerOut, ListerGeneralOptions options)
		{
			foreach (AbstractSimpleLister childLister in ChildListers)
			{
				if (childLister.CanDoList(value))
				{
					childLister.DoList(value, listerOut, options);
					return;
				}
			}
		}

		protected void FlushDataOnChildLister()
		{
			foreach (AbstractSimpleLister childLister in ChildListers)
			{
				childLister.FlushData();
			}
		}
	}
}
