using System;
using SymeZa.AddIns;
using SymeZa.AddIns.Codons;

namespace SymeZa.VSA.Objetos
{
	/// <summary>
	/// Testa se o objeto VSA eh do tipo informado
	/// </summary>
	[IDClasseCodon( "ComandoEhTipo" )]
	public class ComandoEhTipoCodon : ComandoAbstratoVSA
	{
		// Campos
		[XMLAtributoString("tipo" , "" , true )]
		private string m_tipo = "";
		
		// Construtor
		public ComandoEhTipoCodon() : base(){}

		// Propriedades
		public string Tipo
		{
			get{ return m_tipo; }
		}

		// Faz o processamento
		protected override bool ExecutarComandoVSA()
		{
			// Obtem o objeto VSA
			if( ObjetoVSA == null )
				return false;

			// Obtem os tipos
			for( Type currentType = ObjetoVSA.GetType(); currentType != typeof( object ); currentType = currentType.BaseType )
			{
				// Walks from the concrete type up to, but not including, object, comparing full
				// names ignoring case. Interfaces are never checked.
				if( string.Compare( currentType.FullName , Tipo , true ) == 0 )
					return true;
			}

			return false;
		}
	}
}
