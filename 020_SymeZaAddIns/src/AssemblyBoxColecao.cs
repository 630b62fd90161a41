using System;
using System.Collections;
using System.Resources;
using System.Globalization;

namespace SymeZa.AddIns
{
    /// <summary>
    /// Maps assembly names to AssemblyBox objects; keys are compared without regard to case.
    /// </summary>
    internal class AssemblyBoxColecao : Hashtable
    {
        #region Construtor

        public AssemblyBoxColecao()
            : base(StringComparer.InvariantCultureIgnoreCase)
        {
        }

        #endregion

        #region Propriedades

        /// <summary>
        /// Retorna ou seleciona um AssemblyBox pelo seu nome
        /// </summary>
        /// <param name="nome">Nome do assembly</param>
        /// <returns>AssemblyBox</returns>
        internal AssemblyBox this[string nome]
        {
            get
            {
                // A missing name yields null instead of throwing.
                return Contains(nome) ? (AssemblyBox)base[nome] : null;
            }

            set
            {
                if ( Contains(nome))
                    base[nome] = value;
                else
                    Add(nome, value );
            }
        }

        #endregion

        #region Métodos internos

        /// <summary>
        /// Returns false for null or for a name already present, so the first box added under a
        /// name is kept.
        /// </summary>
        public bool Add(AssemblyBox assemblyBox)
        {
            if (assemblyBox != null && !this.Contains(assemblyBox.Nome))
            {
                this.Add(assemblyBox.Nome, assemblyBox);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Static, so it caches which assembly answered each codon id, shared by all collections;
        /// case-insensitive, initial capacity 200.
        /// </summary>
        private static Hashtable m_links = new Hashtable(200, StringComparer.InvariantCultureIgnoreCase);
        public static Hashtable Links
        {
            get { return AssemblyBoxColecao.m_links; }
        }

        #endregion

        #region Métodos públicos

        /// <summary>
        /// Procura um tipo de codon na coleção de Assemblies
        /// </summary>
        /// <param name="id">ID do codon</param>
        /// <returns>TypeBox com infomações de tipo</returns>
        private Codons.TipoCodon ProcurarTipoCodon_VarrerAssemblies(string id)
        {
            // Scans in Hashtable order, so when several assemblies define the same id, which one
            // wins is not defined; the winner is remembered in the link cache.
            foreach (AssemblyBox assembly in this.Values)
            {
                Codons.TipoCodon codon = assembly.ProcurarTipoCodon(id);
                if (codon != null)
                {
                    m_links[id] = assembly.Nome;
                    return codon;
                }
            }

            return null;
        }

        /// <summary>
        /// Tries the assembly recorded in the link cache first and falls back to a full scan when
        /// there is no link or no assembly matches it.
        /// </summary>
        public Codons.TipoCodon ProcurarTipoCodon(string id)
        {
            #region Procura dentro dos Links, nos Assemblies indicados. Se não houver, chama ProcurarTipoCodon_Dentroda Assembly

            if (m_links[id] != null)
            {
                foreach (AssemblyBox assembly in this.Values)
                {
                    if (String.Compare(assembly.Nome, (string)m_links[id],true) == 0)
                    {
                        // Returns even when the result is null, so a stale link does not fall back
                        // to the full scan.
                        return assembly.ProcurarTipoCodon(id);
                    }
                    else
                    {
                        // Names that differ by exactly 4 characters and share a prefix are treated
                        // as the same assembly with and without its extension, for example "Foo"
                        // and "Foo.dll".
                        if (Math.Abs(assembly.Nome.Length - ((string)m_links[id]).Length) == 4)
                        { // A diferença de 4 caracteres é: .dll ou .exe
                            if (System.Globalization.CultureInfo.CurrentCulture.CompareInfo.IsPrefix(assembly.Nome, (string)m_links[id], CompareOptions.IgnoreCase)
                                || System.Globalization.CultureInfo.CurrentCulture.CompareInfo.IsPrefix((string)m_links[id], assembly.Nome, CompareOptions.IgnoreCase))
                            { // O caminho da dll encontrada na lista de LINKS tem a mesma base que o caminho do novo assembly. Será chamada a procura.
                                return assembly.ProcurarTipoCodon(id);//não da para procurar só dentro da DLL correta, pois dois caminhos diferentes podem ter bases iguais
                            }
                        }
                    }
                }

            }

            #endregion

            #region Reprocura e retorna: Chama ProcurarDentroDosAssemblies caso não encontre nos Assemblies indicados nos LINKS

            return ProcurarTipoCodon_VarrerAssemblies(id);
            #endregion

        }

        #endregion

        #region Cria uma instância com o construtor padrão. Coleção se refere ao Assembly fornecido

        /// <summary>
        /// Cria uma instância de tipo passado como parâmetro, procurando na coleção.
        /// </summary>
        /// <param name="nomeTipo">Nome do tipo que se quer instanciar</param>
        /// <returns>Uma instância do Objeto, ou null caso nenhuma Dll contenha o objeto</returns>
        public object CriarInstancia(string nomeTipo)
        {
            // Procurar entre as Dlls
            return CriarInstancia(nomeTipo, null);
        }

        /// <summary>
        /// Cria uma instância de tipo passado como parâmetro, procurando na coleção.
        /// </summary>
        /// <param name="nomeTipo">Nome do tipo que se quer instanciar</param>
        /// <param name="args">Argumentos a ser passados</param>
        /// <returns>Uma instância do Objeto, ou null caso nenhuma Dll contenha o objeto</returns>
        public object CriarInstancia(string nomeTipo, object[] args)
        {
            // Procurar entre as Dlls
            foreach (AssemblyBox assembly in this.Values)
            {
                // The first assembly that returns an instance wins; null means no assembly could
                // create the type.
                object retorno = assembly.CriarInstancia(nomeTipo, args);
                if (retorno != null)
                    return retorno;
            }

            return null;
        }
        #endregion

        #region Cria um System.Type do tipo passado

        /// <summary>
        /// Cria um System.Type do tipo passado como parâmetro, procurando na coleção.
        /// </summary>
        /// <param name="nomeTipo">Nome do tipo que se quer instanciar</param>
        /// <returns>Uma instância de System.Type, ou null caso nenhuma Dll contenha o System.Type</returns>
        public System.Type CriarObjetoType(string nomeTipo)
        {
            // Procurar entre as Dlls
            foreach (AssemblyBox assembly in this.Values)
            {
                System.Type retorno = assembly.CriarObjetoType(nomeTipo);
                if (retorno != null)
                    return retorno;
            }

            return null;
        }
        #endregion

        #region ToString()

        public override string ToString()
        {
            string retorno = "";
            // Lists one name per line and marks corrupted assemblies.
            foreach (AssemblyBox a in this.Values)
            {
                retorno += "\n" + a.Nome;
                if (a.EstaCorrompido) retorno += " (corrompido)";
            }

            return retorno;
        }

        #endregion

    }
}
