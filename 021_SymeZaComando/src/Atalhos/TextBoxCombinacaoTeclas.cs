using System;
using System.Windows.Forms;

namespace SymeZa.Comando.Atalhos
{
	/// <summary>
	/// Text box that captures a key combination instead of typed text. Every key event is consumed.
	/// </summary>
	public class TextBoxCombinacaoTeclas : System.Windows.Forms.TextBox
	{
		#region PROPRIEDADES

		#region CombinacaoTeclas
		private CombinacaoTeclas m_combinacaoTeclas = null;
		/// <summary>
		/// Recupera e seta a combinação de teclas deste campo.
		/// </summary>
		public CombinacaoTeclas CombinacaoTeclas
		{
			get
			{
				return this.m_combinacaoTeclas;
			}
			set
			{
				// The text is updated before the event fires, so listeners see the box already
				// showing the new combination.
				this.m_combinacaoTeclas = value;
				this.SetarTexto();
				// Fires on every assignment, including null and an unchanged value.
				this.DispararEvento();
			}
		}
		#endregion CombinacaoTeclas

		#endregion PROPRIEDADES	
		
		#region EVENTOS

		#region OnMudouCombinacoesTeclas

		#region OnMudouCombinacoesTeclasHandler
		/// <summary>
		/// Evento disparado sempre que se alterar o texto deste TextBox.
		/// </summary>
		public event OnMudouCombinacoesTeclasHandler OnMudouCombinacoesTeclas;
		/// <summary>
		/// Delegate deste evento.
		/// </summary>
		/// <param name="combinacaoTeclas">Combinação de teclas.</param>
		public delegate void OnMudouCombinacoesTeclasHandler(CombinacaoTeclas combinacaoTeclas);
		#endregion OnMudouCombinacoesTeclasHandler

		#region DispararEvento
		/// <summary>
		/// Dispara o evento OnMudouCombinacoesTeclas.
		/// </summary>
		private void DispararEvento()
		{
			if (this.OnMudouCombinacoesTeclas != null)
			{
				this.OnMudouCombinacoesTeclas(this.CombinacaoTeclas);
			}
		}
		#endregion DispararEvento

		#endregion OnMudouCombinacoesTeclas
		
		#endregion EVENTOS

		#region MÉTODOS

		#region OnKeyUp
		/// <summary>
		/// Desativa o evento de soltar a tecla no teclado.
		/// </summary>
		/// <param name="e">Evento de soltar a tecla no teclado.</param>
		protected override void OnKeyUp(KeyEventArgs e)
		{
			// Marked handled so the base TextBox does not react to the key release.
			e.Handled = true;
		}
		#endregion OnKeyUp

		#region OnKeyPress

		/// <summary>
		/// Desativa o evento de pressionar a tecla no teclado.
		/// </summary>
		/// <param name="e">Evento de pressionar a tecla no teclado.</param>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// Suppressing the key press keeps typed characters out of the box. The text is only
			// ever set through SetarTexto.
			e.Handled = true;
		}
		#endregion OnKeyPress

		#region OnKeyDown
		/// <summary>
		/// Sobrepõe o evento de pressionar e segurar a tecla no teclado.
		/// </summary>
		/// <param name="e">EventHandler de pressionar e segurar a tecla no teclado.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			e.Handled = true;

			// Backspace clears the combination instead of becoming part of a shortcut, so
			// Backspace itself cannot be assigned here.
			if (e.KeyCode == Keys.Back)
			{
				this.Limpar();
				return;
			}

			// Going through the property updates the text and raises OnMudouCombinacoesTeclas.
			this.CombinacaoTeclas = GestorComandos.GetGestorComandos().GestorAtalhos.MontarCombinacaoTeclas(e);
		}
		#endregion OnKeyDown

		#region SetarTexto
		/// <summary>
		/// Envia a combinação de teclas para o TextBox.
		/// </summary>
		private void SetarTexto()
		{
			if (this.CombinacaoTeclas != null)
			{
				this.Text = this.CombinacaoTeclas.ToString();
                // Places the caret at the end, with no selection.
                this.Select(this.Text.Length, 0);
			}
			else
			{
				this.Text = String.Empty;
			}
		}
		#endregion SetarTexto

		#region Limpar
		/// <summary>
		/// Seta vazio na combinação de teclas, e também seta vazio o texto do TextBox.
		/// </summary>
		public void Limpar()
		{
			// Setting null clears the text and still fires the change event with null.
			this.CombinacaoTeclas = null;
		}
		#endregion Limpar

		#endregion MÉTODOS

	}
}
