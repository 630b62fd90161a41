using System.IO;
using System.Linq;
using System.Windows.Forms;
using SymeZa.AddIns;
using SymeZa.Comando;
using SymeZa.Comando.Atalhos;
using SymeZa.Globalizacao;
using SymeZa.VSA;
using Xunit;

namespace Tests.AddIns
{
    /// <summary>
    /// Shortcuts of the fixture's commands: Delete for Nomear in general.shortcuts, Ctrl+Shift+L for
    /// Linha in the "pt" file, F5 for Local in the "pt-BR" file and Ctrl+K for Linha in the local file.
    /// The test is the current document (documentoAtual) when it edits text.
    /// </summary>
    [Collection("Plataforma")]
    public class AtalhosTests : IComAtalho
    {
        private readonly string m_programa;
        private readonly string m_local;

        public AtalhosTests(PlataformaFixture plataforma)
        {
            m_programa = Path.Combine(plataforma.Pasta, "Program", "Shortcuts");
            m_local = Path.Combine(plataforma.Pasta, "Local", "Shortcuts", "shortcuts.shortcuts");
            Directory.CreateDirectory(m_programa);
            Directory.CreateDirectory(Path.GetDirectoryName(m_local));
            Escrever(Path.Combine(m_programa, "general.shortcuts"), "geral/Nomear", "key=\"Delete\"");
            Escrever(Path.Combine(m_programa, "shortcuts.pt.shortcuts"), "desenho/Linha", "Ctrl=\"Y\" Shift=\"Y\" key=\"L\"");
            Escrever(Path.Combine(m_programa, "shortcuts.pt-BR.shortcuts"), "geral/Local", "key=\"F5\"");
            Escrever(m_local, "desenho/Linha", "Ctrl=\"Y\" key=\"K\"");
            GestorComandos.GetGestorComandos().GestorAtalhos.CarregarAtalhos(new Idioma("pt-BR"));
        }

        public bool TemEdicaoTexto { get; set; }

        [Fact]
        public void AtalhosGeraisDoIdiomaELocaisRodamSeusComandos()
        {
            var gestor = new GestorAtalhos();
            gestor.CarregarAtalhos(new Idioma("pt-BR"));

            Assert.Equal("Nomear", Pressionar(gestor, Keys.Delete));
            Assert.Equal("Linha", Pressionar(gestor, Keys.Control | Keys.Shift | Keys.L));
            Assert.Equal("Local", Pressionar(gestor, Keys.F5));
            Assert.Equal("Linha", Pressionar(gestor, Keys.Control | Keys.K));
            CombinacaoTeclas editavel = gestor.ComandosAtalho["/formPrincipal/comandos/desenho/Linha"].CombinacoesTeclas.Cast<CombinacaoTeclas>().Single(c => c.Editavel);
            Assert.Equal("Ctrl+K", editavel.ToString());
        }

        [Fact]
        public void CombinacaoSemComandoInvalidaOuDoEditorNaoRodaNada()
        {
            GestorAtalhos gestor = GestorComandos.GetGestorComandos().GestorAtalhos;
            Assert.Null(Pressionar(gestor, Keys.Control | Keys.Q));
            Assert.Null(gestor.MontarCombinacaoTeclas(new KeyEventArgs(Keys.Shift | Keys.A)));
            Assert.Null(gestor.MontarCombinacaoTeclas(new KeyEventArgs(Keys.ControlKey | Keys.Control)));

            TemEdicaoTexto = true;
            VSARuntime.GetRuntime().SetarObjetoComInstancia("documentoAtual", this);
            try
            {
                Assert.Null(Pressionar(gestor, Keys.Delete));
                Assert.Equal("Local", Pressionar(gestor, Keys.F5));
                Assert.Equal("Linha", Pressionar(gestor, Keys.Control | Keys.K));
            }
            finally
            {
                VSARuntime.GetRuntime().DestruirInstanciaObjeto("documentoAtual");
            }
        }

        [Fact]
        public void JanelaConfiguraAtalhosLocaisSemMexerNosDoPrograma()
        {
            bool removeFixo = true;
            string usadoPor = null;
            PlataformaFixture.Janela<FormAtalhos>(janela =>
            {
                var arvore = Controle<TreeView>(janela, "m_comandos");
                var atalhos = Controle<ListBox>(janela, "m_atalhos");
                var novo = Controle<TextBoxCombinacaoTeclas>(janela, "m_novoAtalho");
                arvore.SelectedNode = Nodo(arvore.Nodes, "Linha");
                atalhos.SelectedItem = atalhos.Items.Cast<CombinacaoTeclas>().Single(c => !c.Editavel);
                removeFixo = Controle<Button>(janela, "m_remover").Enabled;
                atalhos.SelectedItem = atalhos.Items.Cast<CombinacaoTeclas>().Single(c => c.Editavel);
                Controle<Button>(janela, "m_remover").PerformClick();
                arvore.SelectedNode = Nodo(arvore.Nodes, "Local");
                novo.CombinacaoTeclas = new CombinacaoTeclas(false, false, false, Keys.Delete, true);
                usadoPor = Controle<Label>(janela, "m_usadoPor").Text;
                novo.CombinacaoTeclas = new CombinacaoTeclas(true, false, false, Keys.J, true);
                Controle<Button>(janela, "m_atribuir").PerformClick();
                Controle<Button>(janela, "ok").PerformClick();
            }, () => Assert.Equal(true, GestorAddIns.GetGestorAddIns().ExecutarCodon("/Teste/Programa/ConfigurarAtalhos")));

            GestorAtalhos gestor = GestorComandos.GetGestorComandos().GestorAtalhos;
            Assert.False(removeFixo);
            Assert.Equal("Usado por: Nomear", usadoPor);
            Assert.Equal("Local", Pressionar(gestor, Keys.Control | Keys.J));
            Assert.Null(Pressionar(gestor, Keys.Control | Keys.K));
            Assert.Equal("Linha", Pressionar(gestor, Keys.Control | Keys.Shift | Keys.L));
            string salvo = File.ReadAllText(m_local);
            Assert.Contains("key=\"J\"", salvo);
            Assert.DoesNotContain("key=\"K\"", salvo);
            Assert.DoesNotContain("F5", salvo);
        }

        [Fact]
        public void JanelaConfiguraAtalhosDoProgramaNoIdiomaEscolhido()
        {
            object[] idiomas = null;
            PlataformaFixture.Janela<FormAtalhoIdioma>(escolha =>
            {
                var combo = Controle<ComboBox>(escolha, "m_idiomas");
                idiomas = combo.Items.Cast<object>().ToArray();
                combo.SelectedItem = "pt-BR";
                Controle<Button>(escolha, "ok").PerformClick();
            }, () => PlataformaFixture.Janela<FormAtalhos>(janela =>
            {
                var arvore = Controle<TreeView>(janela, "m_comandos");
                arvore.SelectedNode = Nodo(arvore.Nodes, "Nomear");
                Controle<TextBoxCombinacaoTeclas>(janela, "m_novoAtalho").CombinacaoTeclas = new CombinacaoTeclas(true, false, false, Keys.N, true);
                Controle<Button>(janela, "m_atribuir").PerformClick();
                Controle<Button>(janela, "ok").PerformClick();
            }, GestorComandos.GetGestorComandos().GestorAtalhos.ConfigurarTeclasAtalhoPrograma));

            Assert.Equal("Todos os idiomas", idiomas[0]);
            Assert.Contains("pt", idiomas);
            Assert.Equal("Nomear", Pressionar(GestorComandos.GetGestorComandos().GestorAtalhos, Keys.Control | Keys.N));
            string salvo = File.ReadAllText(Path.Combine(m_programa, "shortcuts.pt-BR.shortcuts"));
            Assert.Contains("command=\"/formPrincipal/comandos/geral/Nomear\"", salvo);
            Assert.Contains("key=\"F5\"", salvo);
            Assert.DoesNotContain("Delete", salvo);
        }

        private static void Escrever(string arquivo, string comando, string teclas)
        {
            File.WriteAllText(arquivo, "<shortCuts><shortcut command=\"/formPrincipal/comandos/" + comando + "\"><keys><key " + teclas + "/></keys></shortcut></shortCuts>");
        }

        private static object Pressionar(GestorAtalhos gestor, Keys teclas)
        {
            VSARuntime.GetRuntime().DestruirInstanciaObjeto("Atalho");
            gestor.ExecutarAtalho(new KeyEventArgs(teclas));
            return VSARuntime.GetRuntime().ObterInstanciaObjeto("Atalho");
        }

        private static T Controle<T>(Form janela, string nome) where T : Control
        {
            return (T)janela.Controls[nome];
        }

        private static TreeNode Nodo(TreeNodeCollection nodos, string texto)
        {
            foreach (TreeNode nodo in nodos)
            {
                TreeNode achado = nodo.Text == texto ? nodo : Nodo(nodo.Nodes, texto);
                if (achado != null) return achado;
            }
            return null;
        }
    }
}
