/*
 * Loads an assembly lazily from the first of several sources that succeeds, then looks up codon
 * types in it and creates types or instances from it. Iniciar runs at most once, and
 * ProcurarTipoCodon, CriarObjetoType and CriarInstancia call it on demand. Those three return null
 * when loading found nothing. The loaded assembly, the corrupted flag and the codon type
 * collection are the state that later calls read.
 */
using System;
using System.Reflection;
using System.IO;

using SymeZa.Utilitarios;
using SymeZa.AddIns.Codons;

namespace SymeZa.AddIns {
	/// <summary>
	/// Informações de um assembly que contém Codons (se existirem, classes que implementem a interface ICodon)
	/// </summary>
	internal class AssemblyBox : IBox {
		#region atributos...
		private Assembly m_assembly;
		/// <summary>
		/// Bound to the XML attribute "nome", empty by default and marked required.
		/// </summary>
		[XMLAtributoString("nome", "", true)] private string m_nome;
		private bool m_estaCorrompido;
		private bool m_estaIniciado;
		private AddInColecao m_addIns;
		private TipoCodonColecao m_tiposCodon;
		#endregion
		#region Construtores...
		public AssemblyBox(){}
		public AssemblyBox(string nome) : this(){
			Nome = nome;
		}
		public AssemblyBox(string nome, Assembly assembly) : this(nome) {
			m_assembly = assembly;
		}
		#endregion
		#region Propriedades...
		public Assembly Assembly {
			get { return m_assembly; }
		}
		public string Nome {
			get { return m_nome; }
			// Changes after Iniciar are ignored, so the name stays the one used for loading.
			set {
				if (!EstaIniciado){
					m_nome = value;
				}
			}
		}
		public bool EstaCorrompido {
			get { return m_estaCorrompido; }
		}
		public bool EstaIniciado {
			get { return m_estaIniciado; }
		}
		public AddInColecao AddIns {
			get {
				if (m_addIns == null) {
					m_addIns = new AddInColecao();
				}
				return m_addIns;
			}
		}
		public TipoCodonColecao TiposCodon {
			get { return m_tiposCodon; }
			set { m_tiposCodon = value; }
		}
		#endregion
		#region Eventos...
		public event EventHandler AoIniciar;
		#endregion		
		#region Métodos de Carregamento...
		public void Iniciar(){
			if (!EstaIniciado){
				// Set before loading, so a failed load is not retried and Nome becomes read-only.
				m_estaIniciado = true;
				// The || chain stops at the first loader that returns true: the path as given,
				// then the name under PastaAssemblies, then a full assembly name, then a partial
				// name. Corrupted means all four failed.
				m_estaCorrompido = !(Iniciar_DoArquivo(Nome) || Iniciar_DoArquivoEmBinPath(Nome) || Iniciar_DoNome(Nome) || Iniciar_ComNomeParcial(Nome));
				// Codon types are built even when the assembly is corrupted.
				TiposCodon = ( FactoryPool.ObterFactory(typeof(TipoCodonColecaoFactory)) as TipoCodonColecaoFactory ).Fabricar(this);
				Iniciar_DispararEventos();
			}
		}
		private void Iniciar_DispararEventos(){
			// Listeners are told only when an assembly was actually loaded.
			if ( (m_assembly != null) && (AoIniciar != null) ){
				AoIniciar(this, new EventArgs());
			}
		}
		private bool Iniciar_ComNomeParcial(string nome){
			m_assembly = Assembly.LoadWithPartialName(Nome);
			return (m_assembly != null);
		}
		private bool Iniciar_DoNome(string nome){
			try {
				m_assembly = Assembly.Load(Nome);
			} catch (Exception){
			}
			return (m_assembly != null);
		}
		/// <summary>
		/// A missing file returns false quietly. A load exception shows an error dialog and also
		/// returns false, so the later loaders still get their turn.
		/// </summary>
		private bool Iniciar_DoArquivo(string arquivo){
			try {
				if (File.Exists(arquivo)) {
					m_assembly = Assembly.LoadFrom(arquivo);
				}
			} catch(System.IO.FileNotFoundException fnfException){
				new SymeZa.Utilitarios.DialogoErro("Não foi possível carregar " + arquivo, null, fnfException.FusionLog, fnfException).Show();
			} catch(Exception e){
				new SymeZa.Utilitarios.DialogoErro("Não foi possível carregar " + arquivo, null, null, e, null).Show();
			}
			return (m_assembly != null);
		}
		private bool Iniciar_DoArquivoEmBinPath(string arquivo){
			if (m_assembly != null) return false;
			if (GestorRuntime.GetGestorRuntime().PastaAssemblies.Equals("")) return false;
			// For example, with PastaAssemblies "plugins" and Nome "Codons.dll", the candidate is
			// "plugins/Codons.dll".
			string assemblyArquivo = GestorRuntime.GetGestorRuntime().PastaAssemblies + "/" + Nome;
			if (!File.Exists(assemblyArquivo)) return false;
			return Iniciar_DoArquivo(assemblyArquivo);
		}
		public TipoCodon ProcurarTipoCodon(string id){
			if (!EstaIniciado) Iniciar();
			if (EstaCorrompido) return null;
			return TiposCodon[id];
		}
		#endregion
		#region Métodos de criação de instâncias...
		public Type CriarObjetoType(string nomeTipo){
			if (!EstaIniciado) Iniciar();
			if (EstaCorrompido) return null;
			try {
				// The false and true arguments make a missing type return null instead of
				// throwing, and match the name case-insensitively.
				return Assembly.GetType(nomeTipo, false, true);
			} catch(Exception e){
				new SymeZa.Utilitarios.DialogoErro("Criando objeto [" + nomeTipo + "] com assembly " + ToString(), null, null, e).Show();
			}
			return null;
		}
		public object CriarInstancia(string nomeTipo){
			return CriarInstancia(nomeTipo, null);
		}
		public object CriarInstancia(string nomeTipo, object[] args){
			if (!EstaIniciado) Iniciar();
			if (EstaCorrompido) return null;
			try {
				// An unknown type name returns null here. With null args, CreateInstance uses the
				// parameterless constructor.
				if (Assembly.GetType(nomeTipo, false, true) == null){
					return null;
				}
				return Assembly.CreateInstance(nomeTipo, true, BindingFlags.CreateInstance, null, args, null, null);
			} catch(Exception e){
				new SymeZa.Utilitarios.DialogoErro("Criando objeto [" + nomeTipo + "] com assembly " + ToString(), null, null, e).Show();
			}
			return null;
		}
		#endregion
		#region Métodos...
		public override string ToString(){
			return Nome;
		}
		#endregion
	}
}
