using System;
using System.Collections;
using System.Collections.Specialized;
using System.CodeDom;
using System.Security;
using System.CodeDom.Compiler;
using System.IO;
using Prilavel.RubyMath.Expressions;
using SymeZa.AddIns;
using SymeZa.VSA.Referencias;
using System.Reflection;
using Microsoft.VisualBasic;
using SymeZa.AddIns.Codons;

namespace SymeZa.VSA.CodeDOM
{
	/// <summary>
	/// Provedor de CodeDOM
	/// </summary>
	class CodeDOMProvider
	{
		// Hash table com os CodeDOMProviders, chaveado pelos AddIns
		private static Hashtable hash = new Hashtable();

		// Campos
		private ArrayList m_codons = new ArrayList();

		// Construtor
		private CodeDOMProvider()
		{
		}

		// Obtem o provider
		public static CodeDOMProvider GetCodeDOMProvider( Extensao extensao )
		{
			// There is one provider per extension. It goes into the hash before the child codons
			// are loaded because each loaded codon registers itself through this method, which
			// must find this instance and not create a second one.
			if( !hash.ContainsKey( extensao ) )
			{
				// Nao tem ? Cria
				CodeDOMProvider codeDOMProvider = new CodeDOMProvider();

				// Adiciona ao hash
				hash.Add( extensao , codeDOMProvider );
				
				// Primeiro carrega todos os codons
				// para poder registrar todos os codeDOM
				for( int iCodon = 0 ; iCodon < extensao.Filhos.Count ; iCodon++ )
					GestorAddIns.GetGestorAddIns().CarregarCodon( extensao.Filhos[iCodon].CaminhoCompleto );
			}
			
			// Obtem o provider
			return (CodeDOMProvider)hash[extensao];
		}

		// Adiciona um CodeDOM para ser compilado depois
		public void RegistrarCodeDOM( CodeDOMCodon codon )
		{
			// Ja possui ? Vai embora
			if( m_codons.Contains( codon ) )
				return;
			
			// Adiciona
			m_codons.Add( codon );
		}
		
		// Obtem o objeto correspondente
		public object ObterObjeto( CodeDOMCodon codon )
		{
			
			try
			{
				// The library is cache.dll beside the add-in file. While that file exists nothing
				// is recompiled, so script changes take effect only after it is removed.
				string currentDir = Path.GetDirectoryName( codon.AddIn.Arquivo ); 
				
				// Obtem a saida 
				string output = Path.Combine( currentDir , "cache.dll" );

				// Ainda nao compilado ?
				if( !File.Exists( output ) )
				{
					// ------------------------------------------------------------
					// Compila os scripts
					VBCodeProvider provider = new VBCodeProvider();
					ICodeCompiler compiler = provider.CreateCompiler();

					// Monta os parametros de compilacao
					CompilerParameters param = new CompilerParameters();	
					
					// ----------------------------------
					// Adiciona as referencias que ja utilizamos em nossos addins

					ReferenciaColecaoFactory referenciaColecaoFactory = new ReferenciaColecaoFactory();
					ReferenciaColecao referenciaColecao = referenciaColecaoFactory.Fabricar(AppDomain.CurrentDomain);

					foreach( Referencia referencia in referenciaColecao.Values )
					{
						if( !referencia.ComProblemas )
						{
							// Only references whose path contains "symeza" or "zentato", ignoring
							// case, are passed to the compiler. References already marked with
							// problems are left out.
							if( System.Globalization.CultureInfo.CurrentCulture.CompareInfo.IndexOf( referencia.ArquivoDll , "symeza" , System.Globalization.CompareOptions.IgnoreCase ) != -1 || System.Globalization.CultureInfo.CurrentCulture.CompareInfo.IndexOf( referencia.ArquivoDll , "zentato" , System.Globalization.CompareOptions.IgnoreCase ) != -1 )
								param.ReferencedAssemblies.Add( referencia.ArquivoDll );
						}
					}
					// ----------------------------------
				
					param.OutputAssembly = output;				// Nome do output
					param.IncludeDebugInformation = false;		// Nao precisa da informação de debug
					param.GenerateInMemory = false;				// Nao gera na memória
					param.GenerateExecutable = false;			// Nao gera um executável
					
					// Obtem os nomes dos arquivos
				
					StringCollection scriptsUtilizados = new StringCollection();

					// Only codons whose add-in sits in the same directory go into this batch, and
					// all their scripts compile into one library.
					for( int iNode = 0 ; iNode < m_codons.Count ; iNode++ )
					{
						// Verifica se pertence ao diretor atual
						if( string.Compare( Path.GetDirectoryName( ((CodeDOMCodon)m_codons[iNode]).AddIn.Arquivo ) , currentDir , true ) == 0 )
							scriptsUtilizados.Add( Path.Combine( currentDir , ((CodeDOMCodon)m_codons[iNode]).Script ) );
					}
				
					string[] strScriptsUtilizados = new string[scriptsUtilizados.Count];
					for( int iScriptsUtilizados = 0 ; iScriptsUtilizados < strScriptsUtilizados.Length ; iScriptsUtilizados++ )
						strScriptsUtilizados[iScriptsUtilizados] = scriptsUtilizados[iScriptsUtilizados];

					// Faz a compilacao Batch
					CompilerResults result = compiler.CompileAssemblyFromFileBatch( param , strScriptsUtilizados );
				
					// Verifica se houveram erros
					string messages = "";
				
					// Output
					for( int i = 0 ; i < result.Output.Count ; i++ )
						messages += "\r\n" + result.Output[i].ToString();
				
					// Verifica se existe o arquivo sendo processado
					if( !File.Exists( output ) )
					{
						// Mostra a mensagem
						new SymeZa.Utilitarios.DialogoErro( "Compilando " + codon.Caminho , "" , messages , null , null ).Show();
					}

					// Errors
					if( result.Errors.HasErrors )
					{
						// Errors
						messages = "";
						// When there are errors a dialog is shown and null is returned. If no dll
						// was written, the next call compiles again.
						for( int i = 0 ; i < result.Errors.Count ; i++ )
							messages += "\r\n" + result.Errors[i].ToString();
						
						// Mostra a mensagem
						new SymeZa.Utilitarios.DialogoErro( "Compilando " + codon.Caminho , "" , messages , null , null ).Show();

						// Nao retorna nada
						return null;
					}
				}

				// Obtem a assembly
				Assembly assembly = Assembly.LoadFile( output );
		
				// Caminho is used as the full type name and matched ignoring case. If the type is
				// absent, CreateInstance returns null.
				object objResult = assembly.CreateInstance( codon.Caminho , true ); // Carrega a classe
		
				// Retorna a instancia do objeto
				return objResult;
			}
			catch( Exception e )
			{
				// Mostra a mensagem
				new SymeZa.Utilitarios.DialogoErro( "Compilando " + codon.Caminho, "", null, e, null ).Show();
			}

			// Reached only after an exception, which has already been shown in a dialog.
			return null;
		}
	}
}
