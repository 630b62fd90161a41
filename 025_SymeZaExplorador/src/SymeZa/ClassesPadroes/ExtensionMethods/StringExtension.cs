namespace SymeZa.ClassesPadroes.ExtensionMethods
{
	/// <summary>
	/// Leituras de texto dos arquivos da plataforma: sim e não como "Y"/"N" (ou "S", "YES",
	/// "SIM", "TRUE", "1" e "NO", "NAO", "NÃO", "FALSE", "0"), sem diferenciar maiúsculas.
	/// </summary>
	public static class StringExtension
	{
		private static readonly string[] m_sim = { "Y", "S", "YES", "SIM", "TRUE", "1" };
		private static readonly string[] m_nao = { "N", "NO", "NAO", "NÃO", "FALSE", "0" };

		public static bool IsYes(this string texto)
		{
			return Contem(m_sim, texto);
		}

		public static bool IsNo(this string texto)
		{
			return Contem(m_nao, texto);
		}

		/// <summary>
		/// Substitui cada ocorrência, sem diferenciar maiúsculas de minúsculas.
		/// </summary>
		public static string Substituir(this string texto, string procurado, string substituto)
		{
			return Str.Substituir(texto, procurado, substituto);
		}

		private static bool Contem(string[] valores, string texto)
		{
			if (texto == null)
			{
				return false;
			}
			foreach (string valor in valores)
			{
				if (Str.Compara(valor, texto.Trim()))
				{
					return true;
				}
			}
			return false;
		}
	}
}
