namespace SymeZa
{
	using System.Globalization;
	using System.Text;
	using System.Text.RegularExpressions;

	/// <summary>
	/// Operacoes de texto da plataforma; todas aceitam nulo.
	/// </summary>
	public static class Str
	{
		/// <summary>
		/// Igualdade sem diferenciar maiusculas de minusculas.
		/// </summary>
		public static bool Compara(string texto1, string texto2)
		{
			return string.Compare(texto1, texto2, true, CultureInfo.InvariantCulture) == 0;
		}

		public static string Intern(string texto)
		{
			return texto == null ? null : string.Intern(texto);
		}

		/// <summary>
		/// Substitui cada ocorrencia de procurado, sem diferenciar maiusculas de minusculas.
		/// </summary>
		public static string Substituir(string texto, string procurado, string substituto)
		{
			if (texto == null || string.IsNullOrEmpty(procurado))
			{
				return texto;
			}
			return Regex.Replace(texto, Regex.Escape(procurado), m => substituto ?? "", RegexOptions.IgnoreCase);
		}

		public static string ToUpper(string texto)
		{
			return texto == null ? null : texto.ToUpperInvariant();
		}

		public static bool IsNumber(string texto)
		{
			double numero;
			return double.TryParse(texto, NumberStyles.Float, CultureInfo.InvariantCulture, out numero);
		}

		/// <summary>
		/// Tira os acentos das letras e, se pedido, passa o texto a maiusculas ou a minusculas.
		/// </summary>
		public static string RemoveAcentuacao(string texto, bool maiusculas, bool minusculas)
		{
			if (texto == null)
			{
				return null;
			}
			StringBuilder semAcentos = new StringBuilder();
			foreach (char letra in texto.Normalize(NormalizationForm.FormD))
			{
				if (CharUnicodeInfo.GetUnicodeCategory(letra) != UnicodeCategory.NonSpacingMark)
				{
					semAcentos.Append(letra);
				}
			}
			string retorno = semAcentos.ToString().Normalize(NormalizationForm.FormC);
			if (maiusculas)
			{
				return retorno.ToUpperInvariant();
			}
			return minusculas ? retorno.ToLowerInvariant() : retorno;
		}
	}
}
