using System.Globalization;

namespace SymeZa.Globalizacao.Medidas
{
	/// <summary>
	/// Mostra as medidas (em milímetros) no formato do usuário: a cultura atual, sem casas
	/// decimais que sejam zero.
	/// </summary>
	public class GestorMedidas
	{
		private static readonly GestorMedidas m_gestor = new GestorMedidas();

		private GestorMedidas()
		{
		}

		public static GestorMedidas GetGestorMedidas()
		{
			return m_gestor;
		}

		public string ConverterParaFormatoUsuario(float valor)
		{
			return valor.ToString("0.##", CultureInfo.CurrentCulture);
		}
	}
}
