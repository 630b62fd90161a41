using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SymeZa.AddIns;
using SymeZa.AddIns.Codons;
using SymeZa.AddIns.GUI;
using SymeZa.Repositorio;
using SymeZa.VSA;
using Xunit;

namespace Tests.AddIns
{
    [Collection("Plataforma")]
    public class GestorAddInsTests
    {
        private readonly PlataformaFixture m_plataforma;
        private readonly GestorAddIns m_gestor = GestorAddIns.GetGestorAddIns();

        public GestorAddInsTests(PlataformaFixture plataforma)
        {
            m_plataforma = plataforma;
        }

        [Fact]
        public void CarregaAddInsMostraArvoreEIndexaManifestos()
        {
            string[] raiz = null, comandos = null;
            var temporizador = new Timer { Interval = 100 };
            temporizador.Tick += (s, e) =>
            {
                var janela = Application.OpenForms.OfType<FormArvoreExtensoes>().FirstOrDefault();
                if (janela == null || !janela.Visible) return;
                temporizador.Stop();
                var arvore = janela.Controls.OfType<TreeView>().Single();
                raiz = arvore.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                comandos = arvore.Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                janela.Close();
            };
            temporizador.Start();
            m_gestor.MostrarTreeViewExtensoes();
            temporizador.Dispose();

            Assert.Equal(new[] { "Teste", "formPrincipal" }, raiz);
            Assert.Equal(new[] { "Juntar", "Tocar", "Resetar", "Disparar", "SetarNome" }, comandos);
            Hashtable indice = m_gestor.ObterHashtableAddins(false);
            Assert.Equal(SymeZa.MD5.MD5.CalcularMD5(m_plataforma.Manifesto), indice["Teste/Teste.addin"]);
            Assert.True(File.Exists(Path.Combine(m_plataforma.Pasta, "Local", "Repository", "HKCU", "AddIns.sys")));
            AddInColecao addIns = m_gestor.ProverExtensao("/Teste/Comandos/Juntar").AddIns;
            AddIn addIn = addIns.Values.Cast<AddIn>().Single();
            Assert.Same(addIn, addIns[addIn.Arquivo]);
        }

        [Fact]
        public void PodaPorFiltroPluginECodonCarregar()
        {
            Assert.False(m_gestor.ExisteExtensao("/Teste/Poda/FiltroDesligado"));
            Assert.True(m_gestor.ExisteExtensao("/Teste/Poda/FiltroLigado"));
            Assert.False(m_gestor.ExisteExtensao("/Teste/Poda/Plugin"));
            Assert.False(m_gestor.ExisteExtensao("/Teste/Poda/CarregarNao"));
            Assert.True(m_gestor.ExisteExtensao("/Teste/Poda/CarregarSim"));
            Assert.True(m_gestor.FiltroEstaAtivo("teste.ligado"));
            Assert.False(m_gestor.FiltroEstaAtivo("teste.desligado"));
        }

        [Fact]
        public void ExecutaComandosECodonsPorCaminho()
        {
            string tocado = Path.Combine(m_plataforma.Pasta, "tocado.txt");
            Assert.Equal("a|b|c|True", m_gestor.ExecutarCodon("/Teste/Comandos/Juntar"));
            Assert.Equal(true, m_gestor.ExecutarCodon("/Teste/Comandos/Tocar"));
            Assert.True(File.Exists(tocado));
            Assert.Equal(true, m_gestor.ExecutarCodon("/teste/condicoes/SIM"));

            var painel = (m_gestor.CarregarCodon("/Teste/Objetos/Painel") as ICodonObjeto).Objeto as Panel;
            Assert.Equal(DockStyle.Fill, painel.Dock);
            Assert.Same(painel, VSARuntime.GetRuntime().ObterInstanciaObjeto("ControlePainel"));
            Assert.IsType<ComandoJuntar>((m_gestor.CarregarCodon("/Teste/Objetos/Comando") as ICodonObjeto).Objeto);
            Assert.Equal(Path.Combine(m_plataforma.PastaAddIns, "Teste/Script.vb"), (m_gestor.CarregarCodon("/Teste/Objetos/Script") as ICodonObjeto).Objeto);
            Assert.Null(m_gestor.ExecutarCodon("/Teste/Objetos/Script"));
            Assert.Equal(Path.Combine(m_plataforma.PastaAddIns, "Teste/Script.vb"), (m_gestor.CarregarCodon("/Teste/Objetos/ScriptRelativo") as ICodonObjeto).Objeto);
            Assert.Null(m_gestor.CarregarCodon("/Teste/NaoExiste"));
        }

        [Fact]
        public void BlocosEPreRequisitosCombinamResultados()
        {
            Assert.Equal(false, m_gestor.ExecutarCodon("/Teste/Condicoes/E"));
            Assert.Equal(true, m_gestor.ExecutarCodon("/Teste/Condicoes/Ou"));
            Assert.Equal(true, m_gestor.ExecutarCodon("/Teste/Condicoes/EVazio"));
            Assert.Equal(false, m_gestor.ExecutarCodon("/Teste/Condicoes/OuVazio"));
            Assert.Equal(true, m_gestor.ExecutarCodon("/Teste/Condicoes/NaoNegado"));
            Assert.Null(m_gestor.ExecutarCodon("/Teste/Condicoes/ComPreRequisito"));
        }

        [Fact]
        public void ResetarGestoresDisparaGatilhosSemReentrar()
        {
            m_gestor.CarregarCodon("/Teste/Ouvintes");
            VSARuntime.GetRuntime().DestruirInstanciaObjeto("Resetado");

            Assert.Equal(true, m_gestor.ExecutarCodon("/Teste/Comandos/Resetar"));
            Assert.Equal("sim", VSARuntime.GetRuntime().ObterInstanciaObjeto("Resetado"));
            Assert.Equal(false, (m_gestor.CarregarCodon("/Teste/Ouvintes/ResetarDeNovo") as SymeZa.Comando.ComandoAbstrato).UltimoResultado);
            Assert.Equal(false, VSARuntime.GetRuntime().ObterInstanciaObjeto("ResetandoGestores"));
        }
    }
}
