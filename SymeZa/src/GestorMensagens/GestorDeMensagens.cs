namespace SymeZa.GestorMensagens
{
	using System;
	using System.Windows.Forms;

	public enum TipoMensagem
	{
		Erro
	}

	[Flags]
	public enum Comportamento
	{
		Verificar = 1,
		AbrirJanela = 2
	}

	/// <summary>
	/// Mostra as mensagens do programa ao usuario.
	/// </summary>
	public class GestorDeMensagens
	{
		private static readonly GestorDeMensagens m_gestor = new GestorDeMensagens();

		private GestorDeMensagens()
		{
		}

		public static GestorDeMensagens GetGestorDeMensagens()
		{
			return m_gestor;
		}

		/// <summary>
		/// Com AbrirJanela, uma mensagem que nao e vazia abre numa caixa de mensagem.
		/// </summary>
		public void MostraMensagem(string mensagem, TipoMensagem tipo, Comportamento comportamento)
		{
			if (string.IsNullOrEmpty(mensagem) || (comportamento & Comportamento.AbrirJanela) == 0)
			{
				return;
			}
			MessageBox.Show(mensagem, tipo.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
