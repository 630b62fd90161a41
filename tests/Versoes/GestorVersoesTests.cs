using System;
using System.IO;
using SymeZa.Versoes;
using Xunit;

namespace Tests.Versoes
{
    public class GestorVersoesTests : IDisposable
    {
        private readonly string _pasta = Path.Combine(Path.GetTempPath(), "versoes_" + Guid.NewGuid().ToString("N"));

        public GestorVersoesTests() { Directory.CreateDirectory(_pasta); }

        public void Dispose() { Directory.Delete(_pasta, true); }

        private string Arquivo(string nome, string texto)
        {
            var caminho = Path.Combine(_pasta, nome);
            File.WriteAllText(caminho, texto);
            return caminho;
        }

        [Fact]
        public void CarregaVersaoEBuscaPeloId()
        {
            var id = "produto_" + Guid.NewGuid().ToString("N");
            var arquivo = Arquivo("zentato.version", "<?xml version=\"1.0\"?>\n<version>\n  <ProductInfo Name=\"Zentato\"/>\n" +
                "  <releaseinfo Date=\"2020-05-01\" Version=\"5\" Revision=\"2\" Build=\"140\" Author=\"equipe\" Beta=\"TRUE\"/>\n</version>");

            var gestor = GestorVersoes.GetGestorVersoes();
            gestor.CarregarVersaoProduto(id, arquivo);
            var versao = gestor.BuscarVersaoProduto(id.ToUpper());

            Assert.Same(gestor, GestorVersoes.GetGestorVersoes());
            Assert.Equal("Zentato", versao.Descricao);
            Assert.Equal("5.2.140", versao.Versao + "." + versao.Revisao + "." + versao.Compilacao);
            Assert.Equal("2020-05-01", versao.Data);
            Assert.True(versao.Beta);
            Assert.Null(versao.Commit);
        }

        [Fact]
        public void IgnoraArquivoAusenteOuQueNaoEVersao()
        {
            var gestor = GestorVersoes.GetGestorVersoes();
            var ausente = "ausente_" + Guid.NewGuid().ToString("N");
            gestor.CarregarVersaoProduto(ausente, Path.Combine(_pasta, "nao.version"));
            var outro = "outro_" + Guid.NewGuid().ToString("N");
            gestor.CarregarVersaoProduto(outro, Arquivo("outro.xml", "<Setup><ReleaseInfo Version=\"1\"/></Setup>"));
            var vazio = "vazio_" + Guid.NewGuid().ToString("N");
            gestor.CarregarVersaoProduto(vazio, Arquivo("vazio.version", "<Version/>"));

            Assert.Null(gestor.BuscarVersaoProduto(ausente));
            Assert.Null(gestor.BuscarVersaoProduto(outro));
            Assert.Equal("", gestor.BuscarVersaoProduto(vazio).Versao);
            Assert.False(gestor.BuscarVersaoProduto(vazio).Beta);
        }
    }
}
