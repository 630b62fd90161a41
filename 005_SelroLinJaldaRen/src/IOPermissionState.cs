/*
 * Holds allow and deny flags for one permission check; Union ORs in another state's flags, and
 * Value is true only when allow is set and deny is not.
 */
namespace SelroLin.JaldaRen
{
	public struct IOPermissionState
	{
		/// <summary>
		/// As a struct, each assignment from Empty gives an independent copy, so Union on a local
		/// never changes Empty.
		/// </summary>
		public static readonly IOPermissionState Empty;
		private bool m_allow;
		private bool m_deny;

		public bool Allow
		{
			get => m_allow;
			set => m_allow = value;
		}

		public bool Deny
		{
			get => m_deny;
			set => m_deny = value;
		}

		public bool Value => Allow && !Deny;

		static IOPermissionState()
		{
			Empty = new IOPermissionState(false, false);
		}

		public IOPermissionState(bool allow, bool deny)
		{
			m_allow = allow;
			m_deny = deny;
		}

		public void Union(IOPermissionState permission)
		{
			Allow = Allow || permission.Allow;
			Deny = Deny || permission.Deny;
		}

		public override string ToString()
		{
			return "(" + Allow + "; " + Deny + ")";
		}
	}
}
