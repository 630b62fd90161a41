using System;
using System.Reflection;

namespace SymeZa.VSA.Referencias
{
	/// <summary>
	/// Fabrica uma colecao de referencias a partir de um domain
	/// </summary>
	public class ReferenciaColecaoFactory
	{
		public ReferenciaColecaoFactory()
		{
		}
		
		// Obtem as referencias de um somente
		// Verifica se pode ser uma referencia valida para um script
		public ReferenciaColecao Fabricar( AppDomain domain )
		{
			ReferenciaColecao referenciaColecao = new ReferenciaColecao();
			ReferenciaFactory referenciaFactory = new ReferenciaFactory();

			//adiciona as referencias do domain definido
			Assembly[] assemblies = domain.GetAssemblies();
			// Assemblies that give no reference produce null, which Add ignores. For a duplicate
			// name the first assembly wins.
			for( int iAssembly = 0 ; iAssembly < assemblies.Length ; iAssembly++ )
				referenciaColecao.Add( referenciaFactory.Fabricar( assemblies[iAssembly] ) );

			return referenciaColecao;
		}
	}
}
