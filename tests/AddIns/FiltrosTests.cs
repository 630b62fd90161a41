using System.IO;
using System.Linq;
using System.Windows.Forms;
using SymeZa.AddIns.Filtros;
using SymeZa.AddIns.Filtros.Frontend;
using SymeZa.Componentes.PasswordDialog;
using SymeZa.Repositorio;
using Xunit;

namespace Tests.AddIns
{
    /// <summary>
    /// Feature filters; no distribution is installed here (Nenhuma), so by edition every filter is on.
    /// </summary>
    [Collection("Plataforma")]
    public class FiltrosTests
    {
        private readonly PlataformaFixture m_plataforma;
        private readonly GestorFiltros m_filtros = GestorFiltros.GetGestorFiltros();
        private readonly Repositorio m_repositorio = Repositorio.GetRepositorio();

        public FiltrosTests(PlataformaFixture plataforma)
        {
            m_plataforma = plataforma;
        }

        [Fact]
        public void EstadoEDistribuicoesFicamNosBancosAteORemover()
        {
            m_filtros.SetarDistribuicoes("teste.bancos", Distribuicoes.Plus | Distribuicoes.Lite);
            m_filtros.SetarEstadoFiltro("teste.bancos", false);
            m_repositorio.LimparCache();

            Assert.True(File.Exists(Path.Combine(m_plataforma.Pasta, "System", "Repository", "Recurso", "SystemResources.sys")));
            Assert.Equal(Distribuicoes.Plus | Distribuicoes.Lite, m_filtros.ObterDistribuicoes("teste.bancos"));
            Assert.Equal(false, m_repositorio.ObterValor(eLocalizacaoRegistro.User, "SystemResources", "teste.bancos"));
            Assert.False(m_filtros.VerificarFiltro("teste.bancos"));

            m_filtros.SetarEstadoFiltro("teste.bancos", null);
            Assert.True(m_filtros.VerificarFiltro("teste.bancos"));
            Assert.Null(m_repositorio.ObterValor(eLocalizacaoRegistro.User, "SystemResources", "teste.bancos"));

            m_filtros.SetarEstadoFiltro("teste.bancos", false);
            m_filtros.RemoverFiltro("teste.bancos");
            Assert.Equal(Distribuicoes.Nenhuma, m_filtros.ObterDistribuicoes("teste.bancos"));
            Assert.Null(m_repositorio.ObterValor(eLocalizacaoRegistro.User, "SystemResources", "teste.bancos"));
            Assert.False(m_filtros.Filtros.ContainsKey("teste.bancos"));
        }

        [Fact]
        public void FiltroAusenteValePelaDistribuicao()
        {
            m_filtros.RemoverFiltro("teste.ausente");
            Assert.Equal(Distribuicoes.Nenhuma, m_filtros.ObterDistribuicoes("teste.ausente"));
            Assert.True(m_filtros.VerificarFiltro("teste.ausente"));
            Assert.False(m_filtros.VerificarFiltro(""));
        }

        [Fact]
        public void JanelaEditaAsDistribuicoesDeCadaFiltro()
        {
            m_filtros.SetarDistribuicoes("teste.janela", Distribuicoes.Plus);
            PlataformaFixture.Janela<FormFiltrosDistribuicao>(janela =>
            {
                var grade = janela.Controls.OfType<DataGridView>().Single();
                var linha = grade.Rows.Cast<DataGridViewRowFiltroDistribuicoes>().Single(l => l.Filtro == "teste.janela");
                foreach (DataGridViewColumnDistribuicao coluna in grade.Columns.OfType<DataGridViewColumnDistribuicao>())
                {
                    linha.Cells[coluna.Index].Value = coluna.Distribuicao == Distribuicoes.Lite || coluna.Distribuicao == Distribuicoes.Trial;
                }
                janela.Controls.OfType<Button>().Single(b => b.Name == "btn_OK").PerformClick();
            }, m_filtros.MostrarFiltrosDistribuicao);

            m_repositorio.LimparCache();
            Assert.Equal(Distribuicoes.Lite | Distribuicoes.Trial, m_filtros.ObterDistribuicoes("teste.janela"));
        }

        [Fact]
        public void FiltrosDoSistemaPedemASenhaQueNenhumaConfere()
        {
            string titulo = null;
            bool abriu = false;
            var temporizador = new Timer { Interval = 100 };
            temporizador.Tick += (s, e) =>
            {
                var sistema = Application.OpenForms.OfType<FormFiltrosSistema>().FirstOrDefault(f => f.Visible);
                if (sistema != null)
                {
                    abriu = true;
                    sistema.Close();
                }
                var senha = Application.OpenForms.OfType<PasswordDialog>().FirstOrDefault(f => f.Visible);
                if (senha == null || titulo != null) return;
                titulo = senha.Text;
                senha.Controls.OfType<TextBox>().Single().Text = "Cozinhas";
                senha.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
            };
            try
            {
                temporizador.Start();
                m_filtros.MostrarFiltrosSistema();
            }
            finally
            {
                temporizador.Dispose();
            }

            Assert.StartsWith("System: ", titulo);
            Assert.False(abriu);
        }
    }
}
