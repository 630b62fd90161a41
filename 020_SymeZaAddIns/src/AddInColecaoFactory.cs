using System;
using System.Collections;
using System.IO;
using SymeZa.Utilitarios;
using SymeZa.VSA;

namespace SymeZa.AddIns
{
	/// <summary>
	/// Loads the add-in manifests (*.addin) of a folder, or those that an index lists.
	/// </summary>
	internal class AddInColecaoFactory
	{
		private const string ARQUIVOS = "*.addin";

		public AddInColecaoFactory()
		{
		}

		public AddInColecao Fabricar(string pasta)
		{
			return Fabricar(pasta, true);
		}

		/// <summary>
		/// With recursivo the subfolders are searched too. A missing folder gives an empty collection.
		/// </summary>
		public AddInColecao Fabricar(string pasta, bool recursivo)
		{
			AddInColecao colecao = new AddInColecao();
			if (pasta != null && Directory.Exists(pasta))
			{
				foreach (string arquivo in Directory.GetFiles(pasta, ARQUIVOS, recursivo ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
				{
					Adicionar(colecao, arquivo);
				}
			}
			return colecao;
		}

		/// <summary>
		/// The keys of the index are the manifests' paths relative to the folder (as SetarAddins
		/// keeps them in the "AddIns" bank); manifests that no longer exist are skipped.
		/// </summary>
		public AddInColecao Fabricar(string pasta, Hashtable hash)
		{
			AddInColecao colecao = new AddInColecao();
			if (pasta != null && hash != null)
			{
				foreach (DictionaryEntry entrada in hash)
				{
					string arquivo = Path.Combine(pasta, entrada.Key.ToString());
					if (File.Exists(arquivo))
					{
						Adicionar(colecao, arquivo);
					}
				}
			}
			return colecao;
		}

		public AddInColecao Fabricar(Hashtable hash)
		{
			return Fabricar(hash, false);
		}

		/// <summary>
		/// The index of the system add-ins is relative to "PastaAddInsSistema", the other one to
		/// "PastaAddIns".
		/// </summary>
		public AddInColecao Fabricar(Hashtable hash, bool sistema)
		{
			string pasta = VSARuntime.GetRuntime().ObterInstanciaObjeto(sistema ? "PastaAddInsSistema" : "PastaAddIns") as string;
			return Fabricar(pasta, hash);
		}

		/// <summary>
		/// A manifest that fails to load is reported, and the others still load.
		/// </summary>
		private void Adicionar(AddInColecao colecao, string arquivo)
		{
			try
			{
				AddIn addIn = (FactoryPool.ObterFactory(typeof(AddInFactory)) as AddInFactory).Fabricar(Path.GetFullPath(arquivo));
				if (addIn != null)
				{
					colecao.Add(addIn);
				}
			}
			catch (Exception e)
			{
				new DialogoErro("Carregando add-in " + arquivo, null, null, e).Show();
			}
		}
	}
}
