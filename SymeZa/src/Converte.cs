namespace SymeZa
{
	using System.Globalization;

	/// <summary>
	/// Conversoes dos valores de texto dos arquivos da plataforma, que usam o ponto decimal.
	/// </summary>
	public static class Converte
	{
		/// <summary>
		/// O numero do texto, com ponto ou virgula decimal; um texto vazio ou que nao e numero da 0.
		/// </summary>
		public static float ToSingle(string texto)
		{
			float numero;
			if (texto != null && float.TryParse(texto.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out numero))
			{
				return numero;
			}
			return 0f;
		}
	}
}
