using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MelreNia;
using SymeZa.XML;
using Xunit;

namespace Tests.MelreNia
{
    /// <summary>
    /// Runs Atualizador, GestorAutoUpdate and GestorConfiguracoes as the main window does, against
    /// the stand-in (stubs/Servers): its content server files, the SOAP services and their lists.
    /// </summary>
    public class AtualizadorTests : IClassFixture<InstalacaoFixture>
    {
        private readonly InstalacaoFixture m_instalacao;
        private readonly string m_base = "t" + Guid.NewGuid().ToString("N");
        private readonly string m_serie = "SN-" + Guid.NewGuid().ToString("N");
        private readonly Dictionary<string, eResultadoComparacao> m_comparacoes = new Dictionary<string, eResultadoComparacao>();
        private readonly List<string> m_etapas = new List<string>();
        private int[] m_conclusao;

        public AtualizadorTests(InstalacaoFixture instalacao)
        {
            m_instalacao = instalacao;
            if (Directory.Exists(instalacao.PastaTemp)) Directory.Delete(instalacao.PastaTemp, true);
            GestorConfiguracoes.GetGestor().Configuracoes.Clear();
        }

        private Atualizador NovoAtualizador()
        {
            var atualizador = new Atualizador();
            atualizador.AoConcluirComparacaoArquivo += (arquivo, resultado) => m_comparacoes[Path.GetFileName(arquivo)] = resultado;
            atualizador.AoConcluirAtualizacao += (baixados, total, bytes, concluido) => m_conclusao = new[] { baixados, total, concluido ? 1 : 0 };
            atualizador.AoFalharAutenticacao += resposta => m_etapas.Add("recusado " + resposta.Valor);
            atualizador.AoSistemSemAtualizacao += endereco => m_etapas.Add("sem sistema " + endereco);
            atualizador.AoIniciarDownloadListaPacotes += delegate { m_etapas.Add("listas"); };
            atualizador.AoFalharDownloadListaPacotes += (item, excecao) => m_etapas.Add("falha lista " + Path.GetFileName(item.URL));
            atualizador.AoFalharDownloadPacote += (item, excecao) => m_etapas.Add("falha pacote " + Path.GetFileName(item.URL));
            return atualizador;
        }

        private void Iniciar(bool usarServidorLicencas)
        {
            SemContexto(() => NovoAtualizador().Iniciar(m_instalacao.Pasta, m_serie, "chave", m_instalacao.Sistema, false, false, "", usarServidorLicencas));
        }

        /// <summary>
        /// The downloader waits in DoEvents for its worker's completion, which is posted to the
        /// calling thread's context: on the main window that is the WinForms context DoEvents pumps.
        /// The test runner's context would queue it behind its own busy threads, so the call runs
        /// with none and the completion comes back on the thread pool.
        /// </summary>
        private static T SemContexto<T>(Func<T> acao)
        {
            var contexto = System.Threading.SynchronizationContext.Current;
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            try { return acao(); }
            finally { System.Threading.SynchronizationContext.SetSynchronizationContext(contexto); }
        }

        private static void SemContexto(Action acao) => SemContexto(() => { acao(); return 0; });

        private void UsarServidorConteudo()
        {
            GestorConfiguracoes.GetGestor().Configuracoes.Add("useContentServer", "true");
            GestorConfiguracoes.GetGestor().Configuracoes.Add("contentServerAddress", InstalacaoFixture.Servidor + "/" + m_base + "/content");
            InstalacaoFixture.Servir(m_base + "/content/configuration.packages", System.Text.Encoding.UTF8.GetBytes("<configuration><activePackage>12</activePackage></configuration>"));
        }

        private string Temp(params string[] partes) => Path.Combine(new[] { m_instalacao.PastaTemp }.Concat(partes).ToArray());

        [Fact]
        public void AtualizaDoServidorDeConteudoOQueDifereDaInstalacaoEDoTemporario()
        {
            UsarServidorConteudo();
            InstalacaoFixture.Publicar(m_base + "/content", m_base + "/content", "12", "list.packages",
                ("novo.group", @"System\Lib", "<grupo>novo</grupo>"), ("igual.model", @"System\Lib", "igual"), ("baixado.txt", @"Program\bin", "baixado"));
            Directory.CreateDirectory(Path.Combine(m_instalacao.Pasta, "System", "Lib"));
            File.WriteAllText(Path.Combine(m_instalacao.Pasta, "System", "Lib", "igual.model"), "igual");
            Directory.CreateDirectory(Temp("Program", "bin"));
            File.WriteAllText(Temp("Program", "bin", "baixado.txt"), "baixado");

            Iniciar(true);

            Assert.Equal(eResultadoComparacao.NaoExiste, m_comparacoes["novo.group"]);
            Assert.Equal(eResultadoComparacao.ExisteNoDestino, m_comparacoes["igual.model"]);
            Assert.Equal(eResultadoComparacao.ExisteNoTemporario, m_comparacoes["baixado.txt"]);
            Assert.Equal(new[] { 2, 2, 1 }, m_conclusao);
            Nodo desatualizados = new Nodo(Temp("desatualizados.arquivos"));
            Assert.Equal(new[] { "novo.group:true", "baixado.txt:true" }, desatualizados.Filhos.Select(n => n.Atributos["nome"].Valor + ":" + n.Atributos["baixado"].Valor));
            Assert.StartsWith(".5.2.140\r\n", File.ReadAllText(Temp("System", "Lib", "novo.group")));
            Assert.Equal("<grupo>novo</grupo>", Nodo.Decrypt(Temp("System", "Lib", "novo.group")));
            Assert.Equal(Application.StartupPath, File.ReadAllText(Temp("done")));
        }

        [Fact]
        public void SemArquivosDiferentesNaoHaAtualizacao()
        {
            UsarServidorConteudo();
            InstalacaoFixture.Publicar(m_base + "/content", m_base + "/content", "12", "list.packages", ("zentato.version", @"Program\bin",
                File.ReadAllText(Path.Combine(m_instalacao.Pasta, "Program", "bin", "zentato.version"))));

            Iniciar(true);

            Assert.Equal(new[] { 0, 0, 0 }, m_conclusao);
            Assert.False(File.Exists(Temp("done")));
        }

        [Fact]
        public void FalhasDoServidorDeConteudoParamNaEtapaQueFalhou()
        {
            // Sem configuration.packages no servidor a atualização para nele.
            GestorConfiguracoes.GetGestor().Configuracoes.Add("useContentServer", "true");
            GestorConfiguracoes.GetGestor().Configuracoes.Add("contentServerAddress", InstalacaoFixture.Servidor + "/" + m_base + "/nenhum");
            Iniciar(true);
            Assert.Equal(new[] { "listas", "falha lista configuration.packages" }, m_etapas);
            Assert.Null(m_conclusao);

            // Uma lista que nomeia um pacote que o servidor não tem.
            m_etapas.Clear();
            GestorConfiguracoes.GetGestor().Configuracoes.Clear();
            UsarServidorConteudo();
            InstalacaoFixture.Servir(m_base + "/content/12/list.packages", System.Text.Encoding.UTF8.GetBytes("<pacotes><pacote md5=\"0\" arquivo=\"../falta.pkg\"/></pacotes>"));
            Iniciar(true);
            Assert.Equal(new[] { "listas", "falha pacote falta.pkg.zip" }, m_etapas);
            Assert.Equal(new[] { 0, 0, 0 }, m_conclusao);
        }

        [Fact]
        public void ValidarRecusaEAListaNaoEhPedida()
        {
            Iniciar(false);

            Assert.Equal(new[] { "recusado NaoAutorizado" }, m_etapas);
            Assert.Null(m_conclusao);
        }

        [Fact]
        public void ComServidorDeLicencasAtualizaDaListaDoServico()
        {
            InstalacaoFixture.Incluir("Componentes", "{\"NumeroSerie\":\"" + m_serie + "\",\"BaseURL\":\"" + InstalacaoFixture.Servidor + "/" + m_base
                + "/midias\",\"RelativeURL\":\"arquivos\",\"PackagesFileName\":\"pacotes.xml\",\"ServerType\":\"http\",\"MediaID\":7}");
            InstalacaoFixture.Publicar(m_base + "/midias", m_base + "/midias/arquivos", "7", "pacotes.xml", ("novo.txt", @"Program\bin", "novo"));

            Iniciar(true);

            Assert.Equal(new[] { 1, 1, 1 }, m_conclusao);
            Assert.Equal("novo", File.ReadAllText(Temp("Program", "bin", "novo.txt")));
            Assert.Equal("http", new Nodo(Temp("desatualizados.arquivos")).Filhos[0].Atributos["serverType"].Valor);
        }

        [Fact]
        public void SistemaSemAtualizacaoDaOEnderecoDoServico()
        {
            InstalacaoFixture.Incluir("Componentes", "{\"NumeroSerie\":\"" + m_serie + "\",\"Endereco\":\"http://127.0.0.1/sistemas\"}");

            Iniciar(true);

            Assert.Equal(new[] { "listas", "sem sistema http://127.0.0.1/sistemas" }, m_etapas);
            Assert.Null(m_conclusao);
        }

        [Fact]
        public void AutoAtualizacaoBaixaDescompactaEPergunta()
        {
            GestorConfiguracoes.GetGestor().Configuracoes.Add("serialNumber", m_serie);
            InstalacaoFixture.Incluir("AtualizacoesMelreNia", "{\"NumeroSerie\":\"" + m_serie + "\",\"Versao\":\"99.0.0.0\",\"Arquivo\":\"" + m_base + "/MelreNia-99.zip\"}");
            InstalacaoFixture.Servir("MelreNia/" + m_base + "/MelreNia-99.zip", InstalacaoFixture.Zipar("MelreNia.txt", new byte[] { 99 }));
            string comandos = Path.Combine(Path.GetTempPath(), "pu_au.comandos");
            File.Delete(comandos);
            var gestor = new GestorAutoUpdate();

            Assert.True(gestor.PrecisaAutoAtualizar());
            // The user cancels the question: nothing is copied and the program goes on.
            var timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                foreach (Form janela in Application.OpenForms.OfType<frmMensagem>().ToList())
                    janela.DialogResult = DialogResult.Cancel;
            };
            timer.Start();
            bool atualizou = SemContexto(gestor.AutoAtualizar);
            timer.Dispose();

            Assert.False(atualizou);
            Assert.Equal(new byte[] { 99 }, File.ReadAllBytes(Path.Combine(Path.GetTempPath(), "pu_au", "pu", "MelreNia.txt")));
            Assert.False(File.Exists(comandos));
        }

        [Fact]
        public void SemVersaoNovaNaoHaAutoAtualizacao()
        {
            GestorConfiguracoes.GetGestor().Configuracoes.Add("serialNumber", m_serie);
            InstalacaoFixture.Incluir("AtualizacoesMelreNia", "{\"NumeroSerie\":\"" + m_serie + "\",\"Versao\":\"0.9\",\"Arquivo\":\"velho.zip\"}");

            Assert.False(new GestorAutoUpdate().PrecisaAutoAtualizar());
            GestorConfiguracoes.GetGestor().Configuracoes.Clear();
            Assert.Throws<Exception>(() => new GestorAutoUpdate().PrecisaAutoAtualizar());
        }

        [Fact]
        public void ConfiguracoesSalvasSaoLidasDeNovo()
        {
            ConfiguracoesColecao configuracoes = GestorConfiguracoes.GetGestor().Configuracoes;
            configuracoes.Add("interval", "7");
            configuracoes.Add("interval", "30");
            configuracoes.Add("useProxy", "True");
            configuracoes.Add("ProxyAddress", "proxy.local");
            configuracoes.Add("ProxyPort", "3128");
            configuracoes.Add("ProxyAuthentication", "True");
            configuracoes.Add("ProxyUser", "ana");
            GestorConfiguracoes.GetGestor().SalvarConfiguracoes();
            configuracoes.Clear();

            GestorConfiguracoes.GetGestor().CarregarConfiguracoes();

            Assert.Equal("30", configuracoes["INTERVAL"]);
            Assert.Null(configuracoes["computerName"]);
            Assert.True(File.Exists(Path.Combine(m_instalacao.Pasta, "Local", "Config", "MelreNia", "MelreNia.config")));
            var proxy = (System.Net.WebProxy)GestorConfiguracoes.GetGestor().GetConfiguracaoProxy();
            Assert.Equal("http://proxy.local:3128/", proxy.Address.ToString());
            Assert.Equal("ana", ((System.Net.NetworkCredential)proxy.Credentials).UserName);
        }

        [Fact]
        public void OpcoesDaLinhaDeComando()
        {
            var opcoes = new OpcoesInicializacao("-ci", "pt-BR", "-c", "-pus", "-a", "-m");

            Assert.True(opcoes.RodarConfig && opcoes.ParametroRequerido && opcoes.VerificacaoAutomatica && opcoes.Minimizado);
            Assert.Equal("pt-BR", Tradutor.GetTradutor().Cultura);
            Assert.False(new OpcoesInicializacao("-x").RodarConfig);
        }
    }
}
