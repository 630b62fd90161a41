/*
 * Represents a keyboard shortcut as three modifier flags plus one key, with an extra editable flag
 * that plays no part in comparison. Equality, hashing and the text form all depend only on the
 * modifiers and the key. The text form always lists the modifiers in the order Ctrl, Shift, Alt,
 * followed by the key. The static helpers check a KeyEventArgs to decide whether a pressed key may
 * become a shortcut. Clone copies all five values into a new instance.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace SymeZa.Comando.Atalhos
{
	public class CombinacaoTeclas : ICloneable
	{
		#region constantes
		internal const char SEPARADOR = '+'; 
		internal const string CTRL = "Ctrl";
		internal const string SHIFT = "Shift";
		internal const string ALT = "Alt";
		internal const string TECLAS = "keys";
		internal const string TECLA = "key";
		#endregion

		#region variaveis privadas
		private bool	m_ctrl;
		private bool	m_shift;
		private bool	m_alt;
		private Keys	m_tecla;
		/// <summary>
		/// Holds the editable flag in a one-element array; Clone builds a new instance through the
		/// constructor, so a copy gets its own array and changing it does not affect the source.
		/// </summary>
		private bool[]	m_editavel;
		#endregion
		#region propriedades publicas
		public bool Ctrl	
		{
			get	
			{
				return m_ctrl;
			}
			set	
			{
				m_ctrl = value;
			}
		}

		public bool Shift
		{
			get	
			{
				return m_shift;
			}
			set	
			{
				m_shift = value;
			}
		}

		public bool Alt	
		{
			get	
			{
				return m_alt;
			}
			set	
			{
				m_alt = value;
			}
		}

		public Keys Tecla
		{
			get	
			{
				return m_tecla;
			}
			set	
			{
				m_tecla = value;
			}
		}

		public bool Editavel
		{
			get	
			{
				// Creates the array on first use if it is missing, so reading the flag never
				// dereferences null and returns false in that case.
				if(m_editavel == null)
				{
					m_editavel = new bool[1];
				}
				return m_editavel[0];
			}
			set	
			{
				if(m_editavel == null)
				{
					m_editavel = new bool[1];
				}
				m_editavel[0] = value;
			}
		}
		#endregion

		#region construtores da classe
		public CombinacaoTeclas() : this(false,false,false,Keys.None ,false)
		{
		}

		public CombinacaoTeclas(bool ctrl, bool alt, bool shift, Keys tecla, bool editavel)
		{
			m_ctrl = ctrl;
			m_alt = alt;
			m_shift = shift;
			m_tecla = tecla;
			m_editavel = new bool[]{editavel};
		}
		#endregion
		#region overloads de operadores
		public static bool operator == (CombinacaoTeclas combinacaoTeclas1 ,  CombinacaoTeclas combinacaoTeclas2)
		{
			// The casts to object force reference comparison with null; comparing the operands
			// directly would call this operator again and recurse.
			if( (System.Object) combinacaoTeclas1 == null)
			{
				return (System.Object) combinacaoTeclas2 == null;
			}
			
			if( (System.Object) combinacaoTeclas2 == null)
			{
				return false;
			}

			// Two instances that differ only in Editavel still compare equal.
			return combinacaoTeclas1.MesmasTeclas(combinacaoTeclas2);
		}

		public static bool operator != (CombinacaoTeclas combinacaoTeclas1 ,  CombinacaoTeclas combinacaoTeclas2)
		{
			return !(combinacaoTeclas1 == combinacaoTeclas2);
		}
		#endregion
		#region metodos publicos
		public override string ToString()
		{
			return MontarStringCombinacaoTeclas();
		}

		public override bool Equals(object obj)
		{
			// For anything that is not a CombinacaoTeclas, including null, this falls back to the
			// base reference comparison.
			if (! (obj is CombinacaoTeclas))
				return base.Equals(obj);
			else 
				return ( this == (obj as CombinacaoTeclas));
		}

		public override int GetHashCode()
		{
			// Starts from the key's enum value and sets one separate high bit per modifier, so
			// equal combinations always produce equal hashes. For example, Ctrl+A gives 65 |
			// 0x10000000.
			int result = ((int) Tecla);
			if (Ctrl)
				result = result | 0x10000000;
			if (Alt)
				result = result | 0x01000000;
			if (Shift)
				result = result | 0x00100000;
			return result;
		}
		#endregion
		#region metodos utilitarios
		private bool MesmasTeclas(CombinacaoTeclas combinacaoTeclas)
		{
			return MesmasTeclas(combinacaoTeclas.Ctrl , combinacaoTeclas.Shift , combinacaoTeclas.Alt , combinacaoTeclas.Tecla);
		}

		private bool MesmasTeclas(bool ctrl, bool shift, bool alt, Keys tecla)
		{
			return ( this.Ctrl == ctrl && this.Shift == shift && this.Alt == alt && this.Tecla == tecla);
		}
		
		private string MontarStringCombinacaoTeclas()
		{
			// Joins the parts with '+' and no trailing separator, so Ctrl, Alt and F5 produce
			// "Ctrl+Alt+F5". With no modifiers and Keys.None, the result is just "None".
			string s = string.Empty;
			ArrayList vetor = MontarVetorCombinacaoTeclas();
			for(int i = 0 ; i < vetor.Count ; i++)
			{
				s = s + (string)vetor[i];
				
				if(i != vetor.Count - 1)
					s += SEPARADOR;
			}
			return s;
		}

		private ArrayList MontarVetorCombinacaoTeclas()
		{
			//Ctrl + Shift + Alt + Tecla
			ArrayList combinacaoTeclas = new ArrayList(4);
			if(this.Ctrl)
			{
				combinacaoTeclas.Add(CTRL);
			}
			if(this.Shift)
			{
				combinacaoTeclas.Add(SHIFT);
			}
			if(this.Alt)
			{
				combinacaoTeclas.Add(ALT);
			}
			// The key is always appended last, even when it is Keys.None.
			combinacaoTeclas.Add(this.Tecla.ToString());
			return combinacaoTeclas;
		}
		#endregion

		#region metodos estaticos

		/// <summary>
		/// Indica se o evento de combinacao de tecla é válido para representar uma combinacao.
		/// </summary>
		/// <param name="e">argumentos do evento com a informacao do evento.</param>
		/// <returns>booleando indicando válido ou não.</returns>
		public static bool EhCombinacaoTeclasValida(KeyEventArgs e)
		{
			if (e == null)
				return false;
			// Rejects a press of a bare modifier key and a Shift-only chord, so Shift+A is invalid
			// while Ctrl+Shift+A and a plain A are valid.
			return 
				!EhTeclaDeControle(e.KeyCode) &&
				!EhCombinacaoTeclaShift(e);
		}

		/// <summary>
		/// Indica se a tecla é de controle (Alt, Shift e Ctrl).
		/// </summary>
		/// <param name="tecla">tecla em questão.</param>
		/// <returns>booleando indicando se é tecla de controle.</returns>
		public static bool EhTeclaDeControle(Keys tecla)
		{
			// Keys.Menu is the Alt key.
			return (tecla == Keys.ControlKey || tecla == Keys.Menu || tecla == Keys.ShiftKey);
		}

		/// <summary>
		/// Indica se a combinação da tecla é possível pois o Shift não é válido como tecla de ctrl.
		/// </summary>
		/// <param name="e">argumentos do evento de seleção conténdo as informações do evento.</param>
		/// <returns>booleando indicando se deve ser válida a tecla pressionada ou não.</returns>
		public static bool EhCombinacaoTeclaShift(KeyEventArgs e)
		{
			// Expects a non-null e and returns true only when Shift is held without Ctrl or Alt
			// and a real key is pressed.
			if (!e.Shift)
				return false;
			if (e.Control || e.Alt)
				return false;
			return (!(e.KeyCode == Keys.None));
		}
		#endregion

		#region ICloneable Members

		public object Clone()
		{
			CombinacaoTeclas novaCombinacao = new CombinacaoTeclas();
			novaCombinacao.Alt = this.Alt;
			novaCombinacao.Ctrl = this.Ctrl;
			novaCombinacao.Shift = this.Shift;
			novaCombinacao.Tecla = this.Tecla;
			novaCombinacao.Editavel = this.Editavel;
			return novaCombinacao;
		}

		#endregion

	}
}
