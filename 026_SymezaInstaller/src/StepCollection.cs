/*
 * Holds a wizard's ordered Step list and a showFinish flag, read from a Nodo and saved as a Steps
 * node that carries showFinish="Y" only when the flag is set. MustShowFinish relies on list order,
 * so the finish page follows whichever step is last.
 */
using System;
using System.Collections;
using Symeza.Installer.Xml;

namespace Symeza.Installer
{
	public class StepCollection : CollectionBase
	{
		private bool m_showFinish = false;
		
		/// <summary>
		/// Mostra a página de Instalação concluída
		/// </summary>
		public bool ShowFinish
		{
			get { return m_showFinish; }
			set { m_showFinish = value; }
		}

		public StepCollection()
		{
			//carrega a coleção em branco para wizard dinâmico
		}

		public StepCollection ( Nodo nodo)
		{
			LoadFromNodo(nodo);
		}

		public void LoadFromNodo ( Nodo nodo )
		{
			if ( nodo != null )
			{
				if ( nodo.Atributos.Exists ( "showFinish" ) )
				{
					// Any value other than Y, compared case-insensitively, clears the flag; a
					// missing attribute keeps the current value.
					this.m_showFinish = ( string.Compare ( nodo.Atributos [ "showFinish" ].Valor, "Y", true ) == 0 );
				}
				foreach ( Nodo n in nodo.Filhos )
				{
					this.Add ( new Step ( n ) );
				}
			}
		}

		public Nodo SaveXml()
		{

			Nodo ret = new Nodo("Steps", "");
			if (this.m_showFinish)
			{
				ret.Atributos.Add(new Atributo("showFinish", "Y"));
			}
			
			foreach (Step step in this)
			{
				ret.Filhos.Add(step.SaveXml());
			}
			
			return ret;
		}

		public void Add(Step step)
		{
			List.Add(step);
		}

		public int IndexOf(Step step)
		{
			return (List.IndexOf(step));
		}

		public bool MustShowFinish (Step step)
		{
			if ( m_showFinish == false ) return false;
			// IndexOf gives -1 for a step not held, which equals Count - 1 only when the
			// collection is empty.
			int ind = IndexOf ( step );
			if ( ind == (this.Count - 1) ) return true;
			return false;
		}

		public Step this[int index]
		{
			get { return (Step) List[index]; }
		}
	}
}
