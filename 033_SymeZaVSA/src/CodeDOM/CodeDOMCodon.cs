/*
 * Codon that registers itself with the CodeDOM provider of its parent extension once its
 * attributes are initialized. Later, on first read, it asks that provider for an object built from
 * the compiled scripts and keeps the result.
 */
using System.CodeDom;
using System.Security;
using System.CodeDom.Compiler;
using Prilavel.RubyMath.Expressions;
using SymeZa.AddIns;
using SymeZa.AddIns.Codons;

namespace SymeZa.VSA.CodeDOM
{
	/// <summary>
	/// Codon de CodeDOM
	/// </summary>
	[IDClasseCodon( "CodeDOM" )]
	public class CodeDOMCodon : CodonAbstrato, ICodonObjeto
	{
		// Campos
		[XMLAtributoString( "script" , "" , true)]
		private string m_script = null;
		private object m_objeto = null;

		// Construtor
		public CodeDOMCodon() : base(){}

		// Nome do script
		internal string Script
		{
			get{ return m_script; }
			set{ m_script = value; }
		}
		
		// Objeto
		public object Objeto
		{
			get
			{
				// A failed compile returns null and leaves this null, so the next read asks the
				// provider again.
				if( m_objeto == null )
					m_objeto = CodeDOMProvider.GetCodeDOMProvider( Extensao.Parent ).ObterObjeto( this );
				
				return m_objeto;
			}
		}

		// Processamento feito apos
		// ter inicializado os atributos
		protected override void AoTerminarInicializacao()
		{
			CodeDOMProvider.GetCodeDOMProvider( Extensao.Parent ).RegistrarCodeDOM( this );
		}
	}
}
