namespace SymeZa.Registro
{
	/// <summary>
	/// The product's protection. No SymeZa key is installed here, and no protection code is derived
	/// that a password could match.
	/// </summary>
	public static class Registro
	{
		/// <summary>
		/// Whether this machine holds the SymeZa key that unlocks editing: it does not.
		/// </summary>
		public static bool TemChaveSymeZa()
		{
			return false;
		}

		/// <summary>
		/// The code that the system's protection password must match: none, so no password does.
		/// </summary>
		public static string CalcularCodigoProtecaoDataSistema(string nomeSistema)
		{
			return null;
		}
	}
}
