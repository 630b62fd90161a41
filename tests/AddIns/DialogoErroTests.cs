using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SymeZa.Unconformity.UMB;
using SymeZa.Utilitarios;
using Xunit;

namespace Tests.AddIns
{
    [Collection("Plataforma")]
    public class DialogoErroTests
    {
        public DialogoErroTests(PlataformaFixture plataforma)
        {
        }

        [Fact]
        public void ErroComAcaoEtapaEInformacaoEhCapturadoEMostrado()
        {
            string[] linhas = null;
            string excecao = null;
            var temporizador = new Timer { Interval = 100 };
            temporizador.Tick += (s, e) =>
            {
                var janela = Application.OpenForms.OfType<UnconformityMessageBox>().FirstOrDefault();
                if (janela == null || !janela.Visible) return;
                temporizador.Stop();
                linhas = janela.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray();
                excecao = janela.Controls.OfType<TextBox>().Single().Text;
                janela.Controls.OfType<Button>().Single().PerformClick();
            };

            ServicoCapturarErros.GetServico().IniciarCaptura();
            DialogoErro.Silencioso = false;
            try
            {
                temporizador.Start();
                new DialogoErro("Abrir o catálogo", "Lendo o índice", "Catálogo: Cozinhas", new FileNotFoundException("indice.xml")).Show();
            }
            finally
            {
                DialogoErro.Silencioso = true;
                temporizador.Dispose();
            }
            DialogoErroCollection erros = ServicoCapturarErros.GetServico().FinalizarCaptura();

            Assert.Equal(new[] { "Abrir o catálogo", "Lendo o índice", "Catálogo: Cozinhas" }, linhas);
            Assert.Contains("FileNotFoundException: indice.xml", excecao);
            Assert.Equal("Abrir o catálogo", ((DialogoErro)Assert.Single(erros)).InformacaoErro.Acao);
        }

        [Fact]
        public void InformacaoErroDescreveOQueFalta()
        {
            var semNada = new InformacaoErro(null, null, null, null, null);
            Assert.Equal("", semNada.Acao);
            Assert.Equal("Sem informações associadas", semNada.InformacoesAdicionais);
            Assert.Equal("Sem excessão associada", semNada.Excessao);
            Assert.Equal("Sem outras excessões associadas", semNada.Excessoes);

            var completa = new InformacaoErro("a", "e", "i", new InvalidOperationException("fora", new ArgumentException("dentro")),
                new Exception[] { new Exception("um"), null });
            Assert.Contains("Excessão Associada", completa.Excessao);
            Assert.Contains("dentro", completa.Excessao);
            Assert.StartsWith("System.Exception: um, Sem excessão associada", completa.Excessoes);

            new DialogoErro("depois da captura", null, null).Show();
            Assert.Null(ServicoCapturarErros.GetServico().FinalizarCaptura());
        }
    }
}
