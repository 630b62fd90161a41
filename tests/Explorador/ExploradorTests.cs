using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Prilavel.RubyMath.Expressions;
using SymeZa.AddIns;
using SymeZa.Explorador;
using SymeZa.Explorador.FromTo;
using SymeZa.Explorador.FromTo.FrontEnd;
using SymeZa.Explorador.FrontEnd.AtributosLinha;
using SymeZa.Explorador.Localizar;
using SymeZa.Navegador.Backend;
using SymeZa.Referencia.RubyMath;
using SymeZa.VSA;
using SymeZa.XML;
using Tests.AddIns;
using Xunit;

namespace Tests.Explorador
{
    /// <summary>
    /// The catalog explorer (025) as the host drives it: its manifest's codons over a fresh copy of
    /// the example's sample library (examples/AddInHost/System), indexed anew for each test; the
    /// windows it opens are answered by a timer.
    /// </summary>
    [Collection("Plataforma")]
    public partial class ExploradorTests
    {
        private static bool m_manifestoCarregado;
        private readonly string m_sistema;

        public ExploradorTests(PlataformaFixture plataforma)
        {
            m_sistema = Path.Combine(plataforma.Pasta, "System");
            string exemplo = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "examples", "AddInHost", "System"));
            if (Directory.Exists(Path.Combine(m_sistema, "Biblioteca")))
            {
                Directory.Delete(Path.Combine(m_sistema, "Biblioteca"), true);
            }
            Copiar(exemplo, m_sistema);
            string bancos = Path.Combine(plataforma.Pasta, "Local", "Repository", "TYPE_DATABASE");
            if (Directory.Exists(bancos))
            {
                Directory.Delete(bancos, true);
            }
            VSARuntime runtime = VSARuntime.GetRuntime();
            runtime.SetarObjetoComInstancia("SystemFolder", m_sistema);
            runtime.SetarObjetoComInstancia("LocalFolder", Path.Combine(plataforma.Pasta, "Local"));
            runtime.SetarObjetoComInstancia("IsCatalog", false);
            runtime.SetarObjetoComInstancia("CadastroBloqueado", true);
            runtime.SetarObjetoComInstancia("DocumentoAtual", new Documento());
            if (!m_manifestoCarregado)
            {
                string pasta = Path.Combine(plataforma.Pasta, "Explorador");
                Directory.CreateDirectory(pasta);
                File.WriteAllText(Path.Combine(pasta, "Explorador.addin"), string.Format(MANIFESTO, typeof(ExploradorCtrl).Assembly.Location));
                GestorAddIns.GetGestorAddIns().CarregarAddIns(pasta);
                m_manifestoCarregado = true;
            }
            Responder<FormVersoes>(f => f.Close(), () => Executar("Iniciar"));
        }

        private static ExploradorCtrl Explorador
        {
            get { return ExploradorCtrl.GetExploradorCtrl(); }
        }

        [Fact]
        public void IniciarIndexaAArvoreEReindexaDepoisDeUmaMudanca()
        {
            Assert.Equal(new[] { "Cozinhas", "Aereos", "Aereo" }, Explorador.Indexador.ObterCaminho("Aereo"));
            Assert.True(File.Exists(Path.Combine(VSARuntime.GetRuntime().ObterInstanciaObjeto("PastaLocal") as string, "Repository", "TYPE_DATABASE", "Cozinhas.sys")));
            Assert.Equal(new[] { "Cozinhas", "Escritorio" }, Explorador.BibliotecaPadrao.Raiz.Filhos.Select(i => i.Id));
            Assert.Same(Explorador.GetItem("Cozinhas"), Explorador.GetItem("Balcao").Pai);

            string grupo = Path.Combine(m_sistema, "Biblioteca", "Escritorio.group");
            File.WriteAllText(grupo, File.ReadAllText(grupo).Replace("</EXPLORERITEMCOLLECTION>", "<EXPLORERITEM TYPE=\"entity\" ID=\"Cadeira\" DEF=\"Mesa.entity\" /></EXPLORERITEMCOLLECTION>"));
            Explorador.Resetar();
            Assert.Equal("Escritorio", Explorador.Indexador.GetItem("Cadeira").IDParent);
            Assert.IsType<EntidadeExp>(Explorador.GetItem("Cadeira"));
        }

        [Fact]
        public void CriarEntidadeRecusaIDExistenteENomeVazioEGravaANova()
        {
            Selecionar("Balcao");
            bool aceitouExistente = true, aceitouSemNome = true;
            Responder<DialogoIdentificacaoCriarEntidade>(d =>
            {
                Preencher(d, "Mesa", "Outra mesa", "Repetida");
                aceitouExistente = Botao(d, "btnOk").Enabled;
                Preencher(d, "Cooktop", " ", "Cooktop de embutir");
                aceitouSemNome = Botao(d, "btnOk").Enabled;
                Preencher(d, "Cooktop", "Cooktop $w$mm", "Cooktop de embutir");
                Botao(d, "btnOk").PerformClick();
                d.Close();
            }, () => Executar("Edicao/CriarEntidade"));

            Assert.False(aceitouExistente);
            Assert.False(aceitouSemNome);
            Nodo entidade = new Nodo(Path.Combine(m_sistema, "Biblioteca", "Cozinhas", "Cooktop.entity"));
            Assert.Equal("Cooktop $w$mm", entidade.Atributos["NAME"].Valor);
            Assert.Equal(new[] { "Balcao", "Cooktop", "Armario", "Aereos" }, ((GrupoExp) Explorador.GetItem("Cozinhas")).Filhos.Select(i => i.Id));
            Assert.Equal("Cooktop de embutir", Explorador.GetItem("Cooktop").Descricao);
        }

        [Fact]
        public void CriarERenomearGrupo()
        {
            Selecionar("Escritorio");
            Responder<DialogoIdentificacaoCriarGrupo>(d =>
            {
                Preencher(d, "Quarto", "Quarto", null);
                Botao(d, "btnOk").PerformClick();
                d.Close();
            }, () => Executar("Edicao/CriarGrupo"));
            Assert.True(Directory.Exists(Path.Combine(m_sistema, "Biblioteca", "Quarto")));
            Assert.IsType<GrupoExp>(Explorador.GetItem("Quarto"));

            Selecionar("Quarto");
            Responder<DialogoIdentificacaoRenomearGrupo>(d =>
            {
                Preencher(d, "Dormitorio", "Dormitorio", null);
                Botao(d, "btnOk").PerformClick();
                d.Close();
            }, () => Executar("Edicao/RenomearGrupo"));
            Assert.True(File.Exists(Path.Combine(m_sistema, "Biblioteca", "Dormitorio.group")));
            Assert.False(Directory.Exists(Path.Combine(m_sistema, "Biblioteca", "Quarto")));
            Assert.Null(Explorador.GetItem("Quarto"));
            Assert.Equal("Dormitorio", Explorador.GetItem("Dormitorio").Nome);
        }

        [Fact]
        public void GrupoComNomeDiferenteDoIDTemPastaPeloNomeEArquivoPeloID()
        {
            Selecionar("Escritorio");
            Responder<DialogoIdentificacaoCriarGrupo>(d =>
            {
                Preencher(d, "Sala", "Sala de estar", null);
                Botao(d, "btnOk").PerformClick();
                d.Close();
            }, () => Executar("Edicao/CriarGrupo"));
            Assert.True(File.Exists(Path.Combine(m_sistema, "Biblioteca", "Sala.group")));
            Assert.True(Directory.Exists(Path.Combine(m_sistema, "Biblioteca", "Sala de estar")));
            Assert.Equal("Sala de estar", Explorador.GetItem("Sala").Nome);

            Selecionar("Sala");
            Responder<DialogoIdentificacaoRenomearGrupo>(d =>
            {
                Preencher(d, "Salao", "Sala de jantar", null);
                Botao(d, "btnOk").PerformClick();
                d.Close();
            }, () => Executar("Edicao/RenomearGrupo"));
            Assert.True(Directory.Exists(Path.Combine(m_sistema, "Biblioteca", "Sala de jantar")));
            Assert.True(File.Exists(Path.Combine(m_sistema, "Biblioteca", "Salao.group")));
            Assert.Equal("Sala de jantar", Explorador.GetItem("Salao").Nome);
        }

        [Fact]
        public void RenomearEntidadeMudaNomeEDescricao()
        {
            Selecionar("Mesa");
            bool idSomenteLeitura = false;
            Responder<DialogoIdentificacaoRenomearEntidade>(d =>
            {
                idSomenteLeitura = d.Controls.OfType<TextBox>().Single(t => t.Name == "txtID").ReadOnly;
                Preencher(d, null, "Mesa em L", "Mesa de canto");
                Botao(d, "btnOk").PerformClick();
                d.Close();
            }, () => Executar("Edicao/RenomearEntidade"));

            Assert.True(idSomenteLeitura);
            Assert.Equal("Mesa em L", Explorador.GetItem("Mesa").Nome);
            Assert.Equal("Mesa de canto", Explorador.GetItem("Mesa").Descricao);
        }

        [Fact]
        public void ClonarEExcluirEntidade()
        {
            Selecionar("Balcao");
            Responder<Form>(ClicarSim, () => Executar("Edicao/ClonarEntidade"));
            Assert.Equal("Balcão $w$x$h$x$d$mm(1)", Explorador.GetItem("Balcao(1)").Nome);
            Assert.True(File.Exists(Path.Combine(m_sistema, "Biblioteca", "Cozinhas", "Balcao(1).entity")));

            Selecionar("Balcao(1)");
            Responder<Form>(ClicarSim, () => Executar("Edicao/Excluir"));
            Assert.Null(Explorador.GetItem("Balcao(1)"));
            Assert.False(File.Exists(Path.Combine(m_sistema, "Biblioteca", "Cozinhas", "Balcao(1).entity")));
            Assert.Equal(new[] { "Balcao", "Armario", "Aereos" }, ((GrupoExp) Explorador.GetItem("Cozinhas")).Filhos.Select(i => i.Id));
        }

        [Fact]
        public void MarcarETornarInvisivelGravamNoArquivoDaEntidade()
        {
            Selecionar("Balcao");
            Assert.Equal(true, Executar("Edicao/Marcar"));
            Selecionar("Mesa");
            Assert.Equal(true, Executar("Edicao/TornarInvisivel"));
            Selecionar("Cozinhas");
            Assert.Equal(false, Executar("Edicao/Marcar"));

            Assert.True(Explorador.GetItem("Balcao").Checado);
            Assert.Equal("Y", new Nodo(Path.Combine(m_sistema, "Biblioteca", "Cozinhas", "Balcao.entity")).Atributos["Checked"].Valor);
            Assert.True(Explorador.GetItem("Mesa").Invisivel);
            Assert.Equal("Y", new Nodo(Path.Combine(m_sistema, "Biblioteca", "Escritorio", "Mesa.entity")).Atributos["Invisible"].Valor);

            // The root group, which has no parent, is written into the library's own file.
            VSARuntime.GetRuntime().SetarObjetoComInstancia("ItemNavegadorExplorador", Explorador.BibliotecaPadrao.Raiz);
            Assert.Equal(true, Executar("Edicao/TornarInvisivel"));
            Assert.Equal("Y", new Nodo(Path.Combine(m_sistema, "Biblioteca.group")).Atributos["Invisible"].Valor);
        }

        [Fact]
        public void EdicaoSoApareceComACadastroDesbloqueado()
        {
            Assert.Equal(false, Executar("Edicao/Visivel"));
        }

        [Fact]
        public void PegaNodoBuscaPelosGruposEmCadaModo()
        {
            ServicoPegaNodo servico = ServicoPegaNodo.GetServicoPegaNodo();
            int nivel;
            Assert.Equal("700", servico.PegaNodo("Armario", "INSERTDIMENSION", eTipoBusca.SomenteEntidade, out nivel).Atributos["HEIGHT"].Valor);
            Assert.False(servico.PegaNodo("Armario", "INSERTDIMENSION", eTipoBusca.SomenteEntidade).Atributos.Exists("DEPTH"));
            Assert.Null(servico.PegaNodo("Mesa", "ATTRIBUTES/NADA", eTipoBusca.NaEntidadeNosGrupos));

            Nodo noGrupo = servico.PegaNodo("Aereo", "EXPLORERITEMCOLLECTION", eTipoBusca.NaEntidadeNosGrupos, out nivel);
            Assert.Equal("Aereo", noGrupo.Filhos[0].Atributos["ID"].Valor);
            Assert.Equal(2, nivel);

            Nodo combinado = servico.PegaNodo("Aereo", "INSERTDIMENSION", eTipoBusca.CombinarEntidadeComGrupos, out nivel);
            Assert.Equal(new[] { "600", "400", "350" }, new[] { "WIDTH", "HEIGHT", "DEPTH" }.Select(a => combinado.Atributos[a].Valor));
            Assert.Equal(4, nivel);

            Nodo somado = servico.PegaNodo("Balcao", "ATTRIBUTES", eTipoBusca.SomarEntidadeComGrupos);
            Assert.Single(somado.Filhos);
            Assert.Equal("Balcão de cozinha", somado.Filhos[0].Atributos["VALUE"].Valor);
        }

        [Fact]
        public void NomesMontadosDasFormulasEDosGrupos()
        {
            Assert.Equal("Balcão 800x850x550mm", Explorador.GetItem("Balcao").ObterNomeMontado());
            Assert.Equal("Armário 590 mm (Padrão)", Explorador.GetItem("Armario").ObterNomeMontado());
            Assert.Equal("Aéreo 600x400x350mm", Explorador.GetItem("Aereo").ObterNomeMontado());
            Assert.Equal("Mesa Reta 1200", Explorador.GetItem("Mesa").ObterNomeMontado());

            ItemExplorador balcao = Explorador.GetItem("Balcao");
            Nodo dimensao = new Nodo("INSERTDIMENSION", "");
            dimensao.Atributos.Add(new Atributo("WIDTH", "900"));
            dimensao.Atributos.Add(new Atributo("LARGURA", "L + 5"));
            Assert.Equal("900", balcao.ResolverAbreviatura("$w$", dimensao));
            Assert.Equal("605", balcao.ResolverAbreviatura("$D.LARGURA$", dimensao));
            Assert.Equal("Balcão ", balcao.ResolverAbreviatura("Balcão $h$@(x*2)", dimensao));
            // An "@(" with no ")" after it is left as it is.
            var semFechar = System.Threading.Tasks.Task.Run(() => balcao.ResolverAbreviatura("Balcão @(x*2", null));
            Assert.True(semFechar.Wait(5000));
            Assert.Equal("Balcão @(x*2", semFechar.Result);

            VSARuntime.GetRuntime().SetarObjetoComInstancia("Selecao", "Aereo");
            IContext documento = (IContext) VSARuntime.GetRuntime().ObterInstanciaObjeto("DocumentoAtual");
            Assert.Equal("Aéreos em Cozinhas", Ruby.Resolve("$GROUP$ + ' em ' + $ROOTGROUP$", documento));
            Assert.Equal("590", Ruby.Resolve("L - 10", documento));
            Assert.ThrowsAny<Exception>(() => Ruby.Resolve("$OUTRO$", documento));

            // Without an open document the user-unit forms are left empty.
            VSARuntime.GetRuntime().SetarObjetoComInstancia("DocumentoAtual", null);
            Assert.Equal("Balcão", balcao.ObterNomeMontado("Balcão $uw$", dimensao));
        }

        [Fact]
        public void CacheDeBuscaGeradoELido()
        {
            string grupo = Path.Combine(m_sistema, "Biblioteca", "Escritorio.group");
            File.WriteAllText(grupo, File.ReadAllText(grupo).Replace("ID=\"Mesa\"", "ID=\"Mesa\" Tags=\"madeira\""));
            Explorador.Resetar();
            IndexadorLocalizar indexador = IndexadorLocalizar.GetIndexador();
            indexador.GerarCache();
            DateTime limite = DateTime.Now.AddSeconds(30);
            do
            {
                System.Threading.Thread.Sleep(200);
            }
            while (indexador.Gerando && DateTime.Now < limite);

            var itens = indexador.CarregarCache();
            Assert.Equal(new[] { 0, 1 }, itens.Where(i => i.Id == "Balcao").Select(i => i.IndiceValorProposto));
            Assert.Equal("Balcão 400x850x550mm", itens.First(i => i.Id == "Balcao").Nome);
            Assert.Contains(itens, i => i.Id == "Cozinhas" && i.EhGrupo);
            Assert.DoesNotContain(itens, i => i.Id == "Aereo" || i.Id == "Aereos");
            Assert.Equal(@"Biblioteca\Escritório\", itens.Single(i => i.Id == "Mesa").CaminhoVirtual);
            // Writing the cache resets each item, and its tags load again.
            Assert.Equal(new[] { "madeira" }, Explorador.GetItem("Mesa").Tags);
        }

        [Fact]
        public void ManifestoDoCatalogoValePeloMD5EPluginFicaDesabilitado()
        {
            string arquivo = Path.Combine(m_sistema, "Biblioteca", "Extra.group");
            CatalogManifest manifesto = CatalogManifest.LoadFrom(arquivo);
            Assert.False(manifesto.IsValid());
            manifesto.ComputeHash();
            manifesto.Save();
            Assert.True(CatalogManifest.LoadFrom(arquivo).IsValid());
            Assert.True(CatalogManifest.LoadFrom(arquivo).IsEnabled());

            Explorador.Resetar();
            Assert.Equal(eTipoEntrada.Grupo, Explorador.Indexador.GetItem("Extra").Tipo);
            // The root's catalog line stays one after an edit's resets.
            Selecionar("Balcao");
            Responder<Form>(ClicarSim, () => Executar("Edicao/ClonarEntidade"));
            Assert.Equal(new[] { "Cozinhas", "Escritorio", "Extra" }, Explorador.BibliotecaPadrao.Raiz.Filhos.Select(i => i.Id));

            manifesto.Plugin = "catalogo.extra";
            manifesto.Save();
            Assert.False(CatalogManifest.LoadFrom(arquivo).IsEnabled());
            File.AppendAllText(arquivo, " ");
            Assert.False(CatalogManifest.LoadFrom(arquivo).IsValid());
            Assert.Null(CatalogManifest.LoadFrom(Path.Combine(m_sistema, "nada.group")));
        }

        [Fact]
        public void TagsDoGrupoRaizFicamVazias()
        {
            Assert.Empty(Explorador.BibliotecaPadrao.Raiz.Tags);
        }

        [Fact]
        public void RegraDeSubstituicaoTrocaAEntidadeEAvisa()
        {
            FromToManager substituicoes = FromToManager.GetInstance();
            substituicoes.ProcessFromTo = true;
            string insercao = null;
            string[] linha = null;
            try
            {
                insercao = Explorador.RequisitarEntidade("Armario");
                Responder<FormUsedFromTo>(f =>
                {
                    DataGridView grade = f.Controls.OfType<DataGridView>().Single();
                    linha = grade.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => (string) c.Value).ToArray();
                    f.Close();
                }, () => substituicoes.ShowWarningUsedFromTo());
            }
            finally
            {
                substituicoes.ProcessFromTo = false;
            }

            Nodo entidade = ServicoPegaNodo.GetServicoPegaNodo().PegaNodoCadastroEntidade(insercao);
            Assert.Equal("Balcão $w$x$h$x$d$mm", entidade.Atributos["NAME"].Valor);
            Assert.Equal("Balcao.entity", Path.GetFileName(ServicoPegaNodo.GetServicoPegaNodo().ArquivoDoUltimoPegaNodo));
            Assert.Equal(new[] { "Armário de cozinha", "Balcão de cozinha", "O armário saiu de linha" }, linha);
            Assert.Empty(substituicoes.UsedFromTo);
            Assert.Null(Explorador.RequisitarEntidade("Cozinhas"));
        }

        [Fact]
        public void GrupoInvisivelOcultaOQueEstaAbaixoDele()
        {
            Assert.True(Explorador.Indexador.EhOculto("Aereo"));
            Assert.False(Explorador.Indexador.EhOculto("Balcao"));
            Assert.True(Explorador.GetItem("Aereos").Invisivel);
            Assert.True(Explorador.EhGrupoRaiz("Cozinhas"));
            Assert.False(Explorador.EhGrupoRaiz("Aereos"));
            Assert.Equal("Cozinhas", Explorador.Indexador.ObterNomeGrupoRaiz("Aereo"));
        }

        private static object Executar(string caminho)
        {
            return GestorAddIns.GetGestorAddIns().ExecutarCodon("/Explorador/" + caminho);
        }

        private static void Selecionar(string id)
        {
            ItemExplorador item = Explorador.GetItem(id);
            VSARuntime.GetRuntime().SetarObjetoComInstancia("ItemNavegadorExplorador", item);
            TabGrupoSelecionada.TabGrupoAtiva = item;
        }

        /// <summary>
        /// Runs the action; the first visible window of type T that it opens (for Form, a message
        /// box) is handed to responder, and any version editor that the indexing opens is closed.
        /// Any other modal window of this thread is closed and fails the test with its text, so
        /// that no window is left holding the modal loop.
        /// </summary>
        private static void Responder<T>(Action<T> responder, Action acao) where T : Form
        {
            Form respondida = null;
            var inesperadas = new List<string>();
            var temporizador = new Timer { Interval = 100 };
            temporizador.Tick += (s, e) =>
            {
                // Application.OpenForms also lists the windows of other threads (a "wait" window of the indexing).
                foreach (Form janela in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !f.InvokeRequired).ToArray())
                {
                    if (janela is FormVersoes && typeof(T) != typeof(FormVersoes))
                    {
                        janela.Close();
                    }
                    else if (respondida == null && janela is T && (typeof(T) != typeof(Form) || janela.GetType().Name.Contains("MessageBox")))
                    {
                        respondida = janela;
                        // Outside the tick, so that the timer still ticks in the windows that the answer opens.
                        janela.BeginInvoke((Action) (() => responder((T) janela)));
                    }
                    else if (janela.Modal && janela != respondida)
                    {
                        FieldInfo mensagem = janela.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        inesperadas.Add(janela.GetType().Name + " \"" + janela.Text + "\": " + (mensagem != null ? mensagem.GetValue(janela)
                            : string.Join(" | ", janela.Controls.Cast<Control>().Select(c => c.Text).Where(t => t != ""))));
                        janela.Close();
                    }
                }
            };
            temporizador.Start();
            try
            {
                acao();
            }
            finally
            {
                temporizador.Dispose();
            }
            Assert.True(inesperadas.Count == 0, "Unexpected windows: " + string.Join("; ", inesperadas));
        }

        private static void Preencher(Form dialogo, string id, string nome, string descricao)
        {
            foreach (var campo in new[] { new DictionaryEntry("txtID", id), new DictionaryEntry("txtName", nome), new DictionaryEntry("txtDescricao", descricao) })
            {
                if (campo.Value != null)
                {
                    dialogo.Controls.OfType<TextBox>().Single(t => t.Name == (string) campo.Key).Text = (string) campo.Value;
                }
            }
        }

        private static Button Botao(Form dialogo, string nome)
        {
            return dialogo.Controls.OfType<Button>().Single(b => b.Name == nome);
        }

        private static void ClicarSim(Form caixa)
        {
            caixa.DialogResult = DialogResult.Yes;
        }

        private static void Copiar(string origem, string destino)
        {
            foreach (string pasta in Directory.GetDirectories(origem, "*", SearchOption.AllDirectories))
            {
                Directory.CreateDirectory(pasta.Replace(origem, destino));
            }
            foreach (string arquivo in Directory.GetFiles(origem, "*", SearchOption.AllDirectories))
            {
                File.Copy(arquivo, arquivo.Replace(origem, destino), true);
            }
        }

        /// <summary>
        /// The open document: L = 600 for the formulas, and the key of the VSA object "Selecao".
        /// </summary>
        private class Documento : IContext, SymeZa.Explorador.IComChave
        {
            public string Chave
            {
                get { return VSARuntime.GetRuntime().ObterInstanciaObjeto("Selecao") as string; }
            }

            public T Get<T>(string identifier)
            {
                return (T) Convert.ChangeType(identifier == "L" ? (object) 600.0 : null, typeof(T));
            }

            public void Set<T>(string identifier, T value)
            {
            }

            public object GetService(Type serviceType)
            {
                return serviceType == typeof(SymeZa.Explorador.IComChave) ? this : null;
            }
        }

        private const string MANIFESTO = @"<?xml version=""1.0"" encoding=""utf-8""?>
<addin>
  <assemblies><assembly nome=""{0}""/></assemblies>
  <extensoes>
    <ComandoIniciarExplorador id=""Explorador/Iniciar"" PastaDaBiblioteca=""%PastaSistema%"" Arquivo=""Biblioteca.group""/>
    <comandoVisibilidadeEdicaoEntidadeGrupo id=""Explorador/Edicao/Visivel""/>
    <comandoCriarEntidade id=""Explorador/Edicao/CriarEntidade""/>
    <comandoCriarGrupo id=""Explorador/Edicao/CriarGrupo""/>
    <comandoRenomearEntidade id=""Explorador/Edicao/RenomearEntidade""/>
    <comandoRenomearGrupo id=""Explorador/Edicao/RenomearGrupo""/>
    <comandoClonarEntidade id=""Explorador/Edicao/ClonarEntidade""/>
    <comandoExcluirEntidadeGrupo id=""Explorador/Edicao/Excluir""/>
    <comandoMarcarEntidade id=""Explorador/Edicao/Marcar""/>
    <comandoTornarInvisivelEntidade id=""Explorador/Edicao/TornarInvisivel""/>
    <comandoEditarEntidade id=""Explorador/EditarEntidade"">
      <servicoEditorExplorerItem id=""Item"" nomeNodo=""EXPLORERITEM""/>
      <servicoEditorNodoAggregate id=""Agregado"" nomeNodo=""AGGREGATE""/>
      <servicoEditorNodoRef id=""Referencia"" nomeNodo=""REFERENCE""/>
      <servicoEditorNodoFile3D id=""Modelo3D"" nomeNodo=""MODEL3D""/>
      <contextMenu id=""Menu"">
        <ComandoDefinicao id=""salvar"" texto=""Salvar""><comandoEditorEntidades id=""acao"" acao=""salvar""/></ComandoDefinicao>
        <ComandoDefinicao id=""salvarTodos"" texto=""Salvar todos""><comandoEditorEntidades id=""acao"" acao=""salvarTodos""/></ComandoDefinicao>
        <ComandoDefinicao id=""compilar"" texto=""Compilar""><comandoEditorEntidades id=""acao"" acao=""compilar""/></ComandoDefinicao>
        <ComandoDefinicao id=""compilarTodos"" texto=""Compilar todos""><comandoEditorEntidades id=""acao"" acao=""compilarTodos""/></ComandoDefinicao>
        <ComandoDefinicao id=""fecharTabAtual"" texto=""Fechar""><comandoEditorEntidades id=""acao"" acao=""fecharTabAtual""/></ComandoDefinicao>
        <ComandoDefinicao id=""editarNodo"" texto=""Editar nodo""><comandoEditorEntidades id=""acao"" acao=""editarNodo""/></ComandoDefinicao>
      </contextMenu>
    </comandoEditarEntidade>
  </extensoes>
</addin>";
    }
}
