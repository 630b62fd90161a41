using System;
using System.Linq;
using System.Windows.Forms;
using SymeZa.Notification;
using SymeZa.Unconformity;
using SymeZa.Unconformity.UMB;
using Xunit;

namespace Tests.Plataforma
{
    [Collection("Plataforma")]
    public class NotificacaoTests
    {
        [Fact]
        public void NaoConformidadeNotificadaEMostradaNaJanela()
        {
            var erro = new NoTreatedUnconformity(new InvalidOperationException("falhou ao abrir"), this);
            erro.AddInformation("Ação", "abrir catálogo");
            string titulo = null, descricao = null, informacao = null, excecao = null;

            var temporizador = new Timer { Interval = 100 };
            temporizador.Tick += (s, e) =>
            {
                var janela = Application.OpenForms.OfType<UnconformityMessageBox>().FirstOrDefault();
                if (janela == null || !janela.Visible) return;
                temporizador.Stop();
                titulo = janela.Text;
                descricao = janela.Controls.OfType<Label>().Single().Text;
                var item = janela.Controls.OfType<ListView>().Single().Items[0];
                informacao = item.Text + "=" + item.SubItems[1].Text;
                excecao = janela.Controls.OfType<TextBox>().Single().Text;
                janela.Controls.OfType<Button>().Single().PerformClick();
            };
            temporizador.Start();
            Notificator.GetNotificator().SendUnconformityNotification(erro);
            temporizador.Dispose();

            Assert.Equal("Error", titulo);
            Assert.Equal("falhou ao abrir", descricao);
            Assert.Equal("Ação=abrir catálogo", informacao);
            Assert.Contains("InvalidOperationException", excecao);
            Assert.Empty(Application.OpenForms.OfType<UnconformityMessageBox>());
        }
    }
}
