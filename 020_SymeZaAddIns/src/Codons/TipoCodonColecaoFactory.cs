/*
 * Builds the collection of codon types for one add-in assembly. It first starts the AssemblyBox if
 * needed. It then enumerates the assembly's types by reflection and turns each into a TipoCodon
 * through the pooled TipoCodonFactory. A corrupted assembly yields an empty collection, while load
 * failures open an error dialog and return what was gathered so far.
 */
using System;
using SymeZa.AddIns.Codons;
using SymeZa.AddIns.XML;
using System.Reflection;

namespace SymeZa.AddIns.Codons
{
	internal class TipoCodonColecaoFactory
	{
        public TipoCodonColecaoFactory()
		{
		}

        private TipoCodonFactory TipoCodonFactory
        {
            get
            {
                return FactoryPool.ObterFactory(typeof(TipoCodonFactory)) as TipoCodonFactory;
            }
        }

        public TipoCodonColecao Fabricar(AssemblyBox assemblyBox)
		{
			TipoCodonColecao colecao = null;
			try
			{
				// Starting comes before the EstaCorrompido check, so the check sees the state
				// after the start; if Iniciar throws, colecao is still null and null is returned.
				if(!assemblyBox.EstaIniciado)
				{
					assemblyBox.Iniciar();
				}

				if(assemblyBox.EstaCorrompido)
				{
					return new TipoCodonColecao();
				}
                
				// Created before GetTypes, so a GetTypes failure that reaches the outer handlers
				// returns this empty collection rather than null.
				colecao = new TipoCodonColecao();

				Type[] tipos;
				try
				{
					tipos = assemblyBox.Assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException exTL) when (Array.TrueForAll(exTL.LoaderExceptions, FaltaWpf))
				{
					// Mono has no WPF: a plug-in's WPF windows do not load there, its other types
					// still give codons.
					tipos = Array.FindAll(exTL.Types, tipo => tipo != null);
				}

                for (int i = 0; i < tipos.Length; i++)
                {
                    colecao.Add(TipoCodonFactory.Fabricar(assemblyBox, tipos[i]));
                }
			}
			catch(System.Reflection.ReflectionTypeLoadException exTL)
			{
				new SymeZa.Utilitarios.DialogoErro("Carregando colecao de tipos de CODON [" + assemblyBox.Nome + "]",null,null,exTL,exTL.LoaderExceptions).Show();
			}
			catch(System.Exception ex)
			{
				new SymeZa.Utilitarios.DialogoErro("Carregando colecao de tipos de CODON [" + assemblyBox.Nome + "]",null,null,ex).Show();
			}
			return colecao;
		}

		/// <summary>
		/// True only for a FileNotFoundException whose FileName starts with
		/// "PresentationFramework," or "PresentationCore,"; the comma keeps a name like
		/// "PresentationFramework.Aero, ..." from matching. Array.TrueForAll on an empty
		/// LoaderExceptions array also gives true.
		/// </summary>
		private static bool FaltaWpf(Exception excecao)
		{
			System.IO.FileNotFoundException arquivo = excecao as System.IO.FileNotFoundException;
			return arquivo != null && arquivo.FileName != null
				&& (arquivo.FileName.StartsWith("PresentationFramework,") || arquivo.FileName.StartsWith("PresentationCore,"));
		}
	}
}
