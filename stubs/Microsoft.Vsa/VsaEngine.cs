// Stand-in for the Visual Basic engine of Microsoft's VSA (Microsoft.VisualBasic.Vsa.VsaEngine), which no
// registry serves: it compiles the code items in memory with Roslyn (Microsoft.CodeAnalysis.VisualBasic),
// against the reference items, and gives the script the host's global items as module variables.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.VisualBasic;
using Microsoft.Vsa;

namespace Microsoft.VisualBasic.Vsa
{
    public class VsaEngine : IVsaEngine
    {
        /// <summary>
        /// The module that holds one variable per global item; types whose names start with "_" are
        /// not the script's own.
        /// </summary>
        private const string MODULO_GLOBAIS = "_GlobaisVsa";

        private static readonly Dictionary<string, MetadataReference> m_referencias = new Dictionary<string, MetadataReference>(StringComparer.OrdinalIgnoreCase);

        private readonly Itens m_itens;
        private byte[] m_pe;

        public VsaEngine()
        {
            m_itens = new Itens(this);
        }

        public string RootMoniker { get; set; }

        public IVsaSite Site { get; set; }

        public string RootNamespace { get; set; }

        public bool GenerateDebugInfo { get; set; }

        public IVsaItems Items
        {
            get { return m_itens; }
        }

        public Assembly Assembly { get; private set; }

        public bool IsCompiled
        {
            get { return m_pe != null; }
        }

        public bool IsDirty { get; internal set; }

        public bool IsRunning { get; private set; }

        public void InitNew()
        {
            if (Site == null)
            {
                throw new VsaException("O site deve ser atribuído antes de InitNew");
            }
        }

        /// <summary>
        /// "Fast" and "AlwaysGenerateIL" tuned the original compiler; Roslyn has no such switches.
        /// </summary>
        public void SetOption(string name, object value)
        {
        }

        /// <summary>
        /// Compiles every code item into one assembly. Each error goes to the site's OnCompilerError
        /// until it answers false. Without any source text there is nothing to compile, and Run takes
        /// the site's compiled state.
        /// </summary>
        public bool Compile()
        {
            List<SyntaxTree> arvores = new List<SyntaxTree>();
            VisualBasicParseOptions opcoes = new VisualBasicParseOptions(preprocessorSymbols: new[] { new KeyValuePair<string, object>("_MYTYPE", "Empty") });
            foreach (IVsaCodeItem codigo in m_itens.OfType<IVsaCodeItem>())
            {
                if (!string.IsNullOrEmpty(codigo.SourceText))
                {
                    arvores.Add(VisualBasicSyntaxTree.ParseText(codigo.SourceText, opcoes, codigo.Name));
                }
            }
            if (arvores.Count == 0)
            {
                return false;
            }
            arvores.Add(VisualBasicSyntaxTree.ParseText(CodigoGlobais(), opcoes));

            VisualBasicCompilation compilacao = VisualBasicCompilation.Create(
                "Vsa" + Guid.NewGuid().ToString("N"),
                arvores,
                Referencias(),
                new VisualBasicCompilationOptions(OutputKind.DynamicallyLinkedLibrary, rootNamespace: RootNamespace ?? ""));

            using (MemoryStream pe = new MemoryStream())
            {
                Microsoft.CodeAnalysis.Emit.EmitResult resultado = compilacao.Emit(pe);
                foreach (Diagnostic erro in resultado.Diagnostics.Where(d => d.Severity == DiagnosticSeverity.Error))
                {
                    if (Site == null || !Site.OnCompilerError(new ErroVsa(erro)))
                    {
                        break;
                    }
                }
                m_pe = resultado.Success ? pe.ToArray() : null;
            }
            IsDirty = !IsCompiled;
            return IsCompiled;
        }

        /// <summary>
        /// Loads the compiled assembly (or the site's compiled state) and binds each global item to
        /// the instance that the site gives for it.
        /// </summary>
        public void Run()
        {
            byte[] pe = m_pe;
            if (pe == null && Site != null)
            {
                byte[] debugInfo;
                Site.GetCompiledState(out pe, out debugInfo);
            }
            if (pe == null)
            {
                throw new VsaException("O engine não foi compilado");
            }
            Assembly = Assembly.Load(pe);
            Type globais = Assembly.GetTypes().FirstOrDefault(t => t.Name == MODULO_GLOBAIS);
            foreach (IVsaGlobalItem global in m_itens.OfType<IVsaGlobalItem>())
            {
                FieldInfo campo = globais == null ? null : globais.GetField(global.Name, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
                if (campo != null)
                {
                    campo.SetValue(null, Site.GetGlobalInstance(global.Name));
                }
            }
            IsRunning = true;
        }

        public void Reset()
        {
            IsRunning = false;
            Assembly = null;
        }

        /// <summary>
        /// Drops the compiled image, so the next Run needs a new Compile.
        /// </summary>
        public void RevokeCache()
        {
            m_pe = null;
        }

        public void SaveCompiledState(out byte[] pe, out byte[] debugInfo)
        {
            if (m_pe == null)
            {
                throw new VsaException("O engine não foi compilado");
            }
            pe = m_pe;
            debugInfo = null;
        }

        /// <summary>
        /// One Public variable per global item whose name is a Visual Basic identifier.
        /// </summary>
        private string CodigoGlobais()
        {
            string codigo = "Public Module " + MODULO_GLOBAIS + "\n";
            foreach (IVsaGlobalItem global in m_itens.OfType<IVsaGlobalItem>())
            {
                if (Regex.IsMatch(global.Name, "^[A-Za-z_][A-Za-z0-9_]*$"))
                {
                    codigo += "Public [" + global.Name + "] As " + (string.IsNullOrEmpty(global.TypeString) ? "System.Object" : global.TypeString) + "\n";
                }
            }
            return codigo + "End Module\n";
        }

        /// <summary>
        /// The reference items, plus the framework assemblies that any Visual Basic code needs; one
        /// assembly per simple name, the first one winning.
        /// </summary>
        private IEnumerable<MetadataReference> Referencias()
        {
            List<string> arquivos = new List<string> { typeof(object).Assembly.Location, typeof(Uri).Assembly.Location, typeof(Microsoft.VisualBasic.Strings).Assembly.Location };
            foreach (IVsaReferenceItem referencia in m_itens.OfType<IVsaReferenceItem>())
            {
                string arquivo = ResolverArquivo(referencia.AssemblyName);
                if (arquivo != null)
                {
                    arquivos.Add(arquivo);
                }
            }
            HashSet<string> nomes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            List<MetadataReference> retorno = new List<MetadataReference>();
            foreach (string arquivo in arquivos)
            {
                if (nomes.Add(Path.GetFileNameWithoutExtension(arquivo)))
                {
                    lock (m_referencias)
                    {
                        MetadataReference referencia;
                        if (!m_referencias.TryGetValue(arquivo, out referencia))
                        {
                            referencia = MetadataReference.CreateFromFile(arquivo);
                            m_referencias[arquivo] = referencia;
                        }
                        retorno.Add(referencia);
                    }
                }
            }
            return retorno;
        }

        /// <summary>
        /// A bare file name is an assembly of the framework: the loaded one of that name, or the one
        /// in the runtime's folder. Null when no file is found.
        /// </summary>
        private static string ResolverArquivo(string nome)
        {
            if (string.IsNullOrEmpty(nome))
            {
                return null;
            }
            if (!Path.IsPathRooted(nome))
            {
                Assembly carregado = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => !a.IsDynamic && a.Location != "" && string.Compare(Path.GetFileName(a.Location), nome, true) == 0);
                nome = carregado != null ? carregado.Location : Path.Combine(RuntimeEnvironment.GetRuntimeDirectory(), nome);
            }
            return File.Exists(nome) ? nome : null;
        }

        private class Itens : IVsaItems
        {
            private readonly VsaEngine m_engine;
            private readonly List<IVsaItem> m_lista = new List<IVsaItem>();

            public Itens(VsaEngine engine)
            {
                m_engine = engine;
            }

            public IVsaItem CreateItem(string name, VsaItemType itemType, VsaItemFlag itemFlag)
            {
                if (string.IsNullOrEmpty(name) || m_lista.Any(i => string.Compare(i.Name, name, true) == 0))
                {
                    throw new VsaException("Nome de item inválido ou já usado: " + name);
                }
                IVsaItem item;
                switch (itemType)
                {
                    case VsaItemType.Code:
                        item = new ItemCodigo(m_engine, name);
                        break;
                    case VsaItemType.Reference:
                        item = new ItemReferencia(m_engine, name);
                        break;
                    default:
                        item = new ItemGlobal(m_engine, name);
                        break;
                }
                m_lista.Add(item);
                m_engine.IsDirty = true;
                return item;
            }

            public IEnumerator GetEnumerator()
            {
                return m_lista.GetEnumerator();
            }
        }

        private class Item : IVsaItem
        {
            protected readonly VsaEngine m_engine;

            public Item(VsaEngine engine, string name)
            {
                m_engine = engine;
                Name = name;
            }

            public string Name { get; private set; }
        }

        private class ItemCodigo : Item, IVsaCodeItem
        {
            private string m_sourceText;

            public ItemCodigo(VsaEngine engine, string name) : base(engine, name)
            {
            }

            public string SourceText
            {
                get { return m_sourceText; }
                set
                {
                    m_sourceText = value;
                    m_engine.IsDirty = true;
                }
            }
        }

        private class ItemReferencia : Item, IVsaReferenceItem
        {
            public ItemReferencia(VsaEngine engine, string name) : base(engine, name)
            {
            }

            public string AssemblyName { get; set; }
        }

        private class ItemGlobal : Item, IVsaGlobalItem
        {
            public ItemGlobal(VsaEngine engine, string name) : base(engine, name)
            {
            }

            public string TypeString { get; set; }
        }

        private class ErroVsa : IVsaError
        {
            public ErroVsa(Diagnostic erro)
            {
                Microsoft.CodeAnalysis.Text.LinePosition inicio = erro.Location.GetLineSpan().StartLinePosition;
                Number = int.Parse(erro.Id.Substring(2));
                Line = inicio.Line + 1;
                StartColumn = inicio.Character + 1;
                Description = erro.GetMessage();
                LineText = erro.Location.SourceTree == null ? "" : erro.Location.SourceTree.GetText().Lines[inicio.Line].ToString();
            }

            public int Number { get; private set; }

            public int Severity
            {
                get { return 0; }
            }

            public int Line { get; private set; }

            public int StartColumn { get; private set; }

            public string Description { get; private set; }

            public string LineText { get; private set; }
        }
    }
}
