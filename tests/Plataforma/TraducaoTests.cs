using System;
using System.Globalization;
using System.IO;
using System.Threading;
using SymeZa;
using SymeZa.Globalizacao;
using Xunit;

namespace Tests.Plataforma
{
    public class TraducaoTests
    {
        [Fact]
        public void TraduzPelosArquivosDoIdiomaEDeixaOResto()
        {
            var pasta = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages");
            Directory.CreateDirectory(pasta);
            var regional = Path.Combine(pasta, "teste_rotulos.pt-BR.xml");
            var idioma = Path.Combine(pasta, "teste_janela.pt.xml");
            var configuracao = Path.Combine(pasta, "Languages.languages");
            File.WriteAllText(regional, "<textos><texto id=\"msg_acao\">Ação</texto></textos>");
            File.WriteAllText(idioma, "<textos><texto id=\"Fechar\">Fechar</texto></textos>");
            var culturaUi = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("pt-BR");
                Assert.Equal("Ação: Fechar ${teste_rotulos:outra} ${teste_nenhum:x} window:Fechar",
                    Translator.Translate("${teste_rotulos:MSG_ACAO}: ${teste_janela:Fechar} ${teste_rotulos:outra} ${teste_nenhum:x} window:Fechar"));
                Assert.Equal("Fechar", Translator.Instance.Translate("${teste_janela:fechar}"));

                File.WriteAllText(configuracao, "<LANGUAGES CURRENT=\"es-ES\"/>");
                Assert.Equal("es-ES", GestorIdiomas.GetGestorIdiomas().IdiomaAtual.Id);
                Assert.Equal("${teste_janela:Fechar}", Translator.Translate("${teste_janela:Fechar}"));
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culturaUi;
                File.Delete(configuracao);
                File.Delete(regional);
                File.Delete(idioma);
            }
        }

        [Fact]
        public void IdiomaEArquivosDeIdioma()
        {
            var idioma = new Idioma("pt-BR");
            Assert.True(idioma.MesmoId("PT"));
            Assert.True(idioma.MesmoId("pt-br"));
            Assert.False(idioma.MesmoId("ES"));
            Assert.Equal("pt", idioma.NomeIdioma);
            Assert.Null(new Idioma("pt").Pais);

            var gestor = GestorIdiomas.GetGestorIdiomas();
            Assert.Equal(Path.Combine("Shortcuts", "shortcuts.pt-BR.shortcuts"), gestor.ObterArquivoIdioma(Path.Combine("Shortcuts", "shortcuts.shortcuts"), idioma, false));
            Assert.Null(gestor.ObterArquivoIdiomaExistente(Path.GetTempPath(), "nenhum.shortcuts", idioma));
            Assert.Null(gestor.ObterArquivoIdiomaExistente(null, "nenhum.shortcuts", idioma));
        }

        [Fact]
        public void TextosComparadosESubstituidosSemDiferenciarMaiusculas()
        {
            Assert.True(Str.Compara("EXPLORERITEM", "ExplorerItem"));
            Assert.False(Str.Compara("group", null));
            Assert.Equal("Largura = 10 e 10", Str.Substituir("Largura = {L} e {l}", "{l}", "10"));
            Assert.Equal("Acao Sao Joao", Str.RemoveAcentuacao("Ação São João", false, false));
            Assert.Equal("ACAO", Str.RemoveAcentuacao("ação", true, false));
            Assert.True(Str.IsNumber("1.5"));
            Assert.False(Str.IsNumber("A+1"));
            Assert.Null(Str.Intern(null));
        }
    }
}
