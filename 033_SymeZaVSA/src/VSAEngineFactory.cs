using System;
using Prilavel.RubyMath.Expressions;
using Microsoft.Vsa;
using Microsoft.VisualBasic.Vsa;
using SymeZa.Utilitarios;
using SymeZa.VSA.Referencias;
using SymeZa.VSA.Objetos;

namespace SymeZa.VSA
{
	/// <summary>
	/// Fabrica um VSAEngine
	/// </summary>
	class VSAEngineFactory
	{
		private string m_nameSpace = null;

		public VSAEngineFactory( string nameSpace )
		{
			m_nameSpace = nameSpace;
		}

		public string NameSpace
		{
			get{ return m_nameSpace; }
		}

		// Cria e inicializa um VsaEngine com valores default
		public IVsaEngine Fabricar( IContext serviceProvider )
		{
			// Engine
			VsaEngine vsaEngine = null;

			try
			{
				vsaEngine = new VsaEngine();
				// The moniker is built from the current time so that engines created at different
				// moments get distinct roots.
				vsaEngine.RootMoniker = "symeza://symeza." + DateTime.Now.Minute.ToString() + DateTime.Now.Second.ToString() + DateTime.Now.Millisecond.ToString() + DateTime.Now.Hour.ToString();
				vsaEngine.Site = new VSASite( serviceProvider );
				// Site must be set before InitNew. Namespace and options are set after it.
				vsaEngine.InitNew();

				vsaEngine.RootNamespace = NameSpace;
				vsaEngine.GenerateDebugInfo = false;
				vsaEngine.SetOption("Fast", true);
				vsaEngine.SetOption("AlwaysGenerateIL", false);

				// Adiciona as referencias
				AdicionarReferencias( serviceProvider , vsaEngine );

				// Adiciona os objetos no contexto do engine
				AdicionarObjetos( serviceProvider , vsaEngine );
			}
			catch( VsaException e )
			{
				// The error is only reported. The returned engine may be partly initialised.
				new SymeZa.Utilitarios.DialogoErro( "Criando ENGINE para execução de scripts", null, null, e );
			}

			// Retorna o engine
			return vsaEngine;
		}

		// Adiciona as referencias no provedor de referencias
		private void AdicionarReferencias( IContext serviceProvider , IVsaEngine vsaEngine )
		{
			// Obtem o provedor de Referencias
			IProvedorReferencias provedorReferencias = serviceProvider.GetService( typeof(IProvedorReferencias) ) as IProvedorReferencias;
			// Without a reference provider the engine gets no references.
			if( provedorReferencias == null )
				return;
			
			// ----------------------------------
			// Adiciona as referencias que ja utilizamos em nossos addins

			ReferenciaColecaoFactory referenciaColecaoFactory = new ReferenciaColecaoFactory();
            // The app domain's references are merged into the provider, and names already present
            // keep their entries.
            ReferenciaColecao referenciaColecao = referenciaColecaoFactory.Fabricar(AppDomain.CurrentDomain);

			// Adiciona
			provedorReferencias.Referencias.Add( referenciaColecao );

			// Adiciona as referencias que estao em provedorReferencias no engine
			foreach( Referencia referencia in provedorReferencias.Referencias.Values )
				AdicionarReferenciaNoEngine( referencia , vsaEngine );
		}

		// Adiciona a referencia no engine
		private void AdicionarReferenciaNoEngine( Referencia referencia , IVsaEngine vsaEngine )
		{
			// Se já tem problemas, vai embora
			if( referencia.ComProblemas )
				return;
			
			// Cria a referencia
			try
			{
				IVsaReferenceItem vsaReferenceItem = vsaEngine.Items.CreateItem( referencia.Nome , VsaItemType.Reference , VsaItemFlag.None ) as IVsaReferenceItem;
				vsaReferenceItem.AssemblyName = referencia.ArquivoDll;
			}
			catch( VsaException)
			{
				// A reference the engine rejects is marked so that later engines and the compiler
				// skip it.
				referencia.ComProblemas = true;
            }
		}
		
		// Vsa Engine ja possui referencia ?
		private bool ExisteReferenciaNoEngine( Referencia referencia , IVsaEngine vsaEngine )
		{
			// Percorre os itens
			foreach( object item in vsaEngine.Items )
			{
				// Nao eh item ?
				if( !(item is IVsaItem) )
					continue;
					
				// Compara itens com referencias
                if (string.Compare(((IVsaItem)item).Name, referencia.Nome, true) == 0)
                    return true;
			}
			
			return false;
		}
		
		// Enumera as referencias na engine
		private void EnumerarReferencias( IVsaEngine vsaEngine )
		{
			// Percorre os itens
			foreach( object item in vsaEngine.Items )
			{
				// Nao eh ReferenceItem ?
				if( !(item is IVsaReferenceItem) )
					continue;
					
				// Enumera
				Console.WriteLine( "Referencia: " + ((IVsaReferenceItem)item).AssemblyName );
			}	
		}
		// Adiciona os objetos no contexto do Engine
		private void AdicionarObjetos( IContext serviceProvider , IVsaEngine vsaEngine )
		{
			// Obtem o provedor de objetos
            IProvedorObjetos provedorObjetos = serviceProvider.GetService(typeof(IProvedorObjetos)) as IProvedorObjetos;

			// Adiciona no engine
			foreach( ObjetoAbstrato objeto in provedorObjetos.Objetos.Values )
				AdicionarObjetoNoEngine( objeto , vsaEngine );
		}

		// Adiciona o objeto no VSA
		private void AdicionarObjetoNoEngine( ObjetoAbstrato objeto , IVsaEngine vsaEngine )
		{
			// Cria o item global
			IVsaGlobalItem vsaGlobalItem = vsaEngine.Items.CreateItem( objeto.Id , VsaItemType.AppGlobal , VsaItemFlag.None ) as IVsaGlobalItem;
			// Every global is declared as Object, so scripts see each runtime object untyped.
			vsaGlobalItem.TypeString = typeof( System.Object ).FullName;
		}
	}
}
