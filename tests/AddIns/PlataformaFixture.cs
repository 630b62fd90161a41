using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SymeZa.AddIns;
using SymeZa.AddIns.Filtros;
using SymeZa.Comando;
using SymeZa.Utilitarios;
using SymeZa.VSA;
using Xunit;

// Mono's WinForms drives every window through one X11 connection: windows of two test threads at once
// (the explorer's, the installer's, the updater's) left a modal loop waiting for ever. The tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests.AddIns
{
    [CollectionDefinition("Plataforma")]
    public class PlataformaCollection : ICollectionFixture<PlataformaFixture>
    {
    }

    /// <summary>
    /// Does the host's part once for the platform's tests: the VSA folders, the assemblies folder, a
    /// filter switched off, and the add-ins of a program folder with one manifest. Error dialogs are
    /// silenced (a test that wants the window turns them back on), so an error cannot hold a test.
    /// </summary>
    public class PlataformaFixture : IDisposable
    {
        public PlataformaFixture()
        {
            Pasta = Path.Combine(Path.GetTempPath(), "PlataformaTests", Guid.NewGuid().ToString("N"));
            PastaAddIns = Path.Combine(Pasta, "Program", "AddIns");
            Directory.CreateDirectory(Path.Combine(PastaAddIns, "Teste"));
            Directory.CreateDirectory(Path.Combine(Pasta, "Libraries"));
            Manifesto = Path.Combine(PastaAddIns, "Teste", "Teste.addin");
            // The assemblies as the test runner loaded them (it may copy them elsewhere), so that the
            // platform finds the same types.
            File.WriteAllText(Manifesto, string.Format(MANIFESTO, Path.Combine(Pasta, "tocado.txt"),
                typeof(GestorAddIns).Assembly.Location, typeof(PlataformaFixture).Assembly.Location, Path.Combine(Pasta, "Atualizador", "atualizar.sh")));
            File.WriteAllText(Path.Combine(PastaAddIns, "Teste", "Script.vb"),
                "Class Script\n Function Executar() As Object\n  Return \"script em \" & PastaPrograma\n End Function\nEnd Class");
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Symeza"));

            VSARuntime runtime = VSARuntime.GetRuntime();
            runtime.SetarObjetoComInstancia("PastaPrograma", Path.Combine(Pasta, "Program"));
            runtime.SetarObjetoComInstancia("PastaAddIns", PastaAddIns);
            runtime.SetarObjetoComInstancia("PastaAddInsSistema", Path.Combine(Pasta, "System", "AddIns"));
            runtime.SetarObjetoComInstancia("PastaSistema", Path.Combine(Pasta, "System"));
            runtime.SetarObjetoComInstancia("PastaLocal", Path.Combine(Pasta, "Local"));
            runtime.SetarObjetoComInstancia("PastaTemp", Path.Combine(Pasta, "Temp"));
            runtime.SetarObjetoComInstancia("PastaBin", AppDomain.CurrentDomain.BaseDirectory);
            runtime.SetarObjetoComInstancia("DynamicLibrariesFolder", Path.Combine(Pasta, "Libraries"));

            DialogoErro.Silencioso = true;
            GestorFiltros.GetGestorFiltros().SetarEstadoFiltro("teste.desligado", false);
            GestorAddIns.GetGestorAddIns().CarregarAddIns(PastaAddIns);
            GestorAddIns.GetGestorAddIns().SetarAddins();
        }

        public string Pasta { get; private set; }

        public string PastaAddIns { get; private set; }

        public string Manifesto { get; private set; }

        /// <summary>
        /// Runs abrir, which shows a modal window of type T, and works the window once it shows.
        /// </summary>
        public static void Janela<T>(Action<T> usar, Action abrir) where T : Form
        {
            var temporizador = new Timer { Interval = 100 };
            temporizador.Tick += (s, e) =>
            {
                T janela = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (janela == null) return;
                temporizador.Stop();
                usar(janela);
            };
            try
            {
                temporizador.Start();
                abrir();
            }
            finally
            {
                temporizador.Dispose();
            }
        }

        public void Dispose()
        {
            Directory.Delete(Pasta, true);
        }

        private const string MANIFESTO = @"<?xml version=""1.0"" encoding=""utf-8""?>
<addin>
  <assemblies>
    <assembly nome=""{1}""/>
    <assembly nome=""{2}""/>
    <assembly nome=""System.Windows.Forms""/>
    <!-- as montagens dos comandos de teste -->
  </assemblies>
  <extensoes>
    <comando id=""Teste/Comandos/Juntar"" classe=""Tests.AddIns.ComandoJuntar"" parametros=""a, b"">
      <Parametro id=""parametro1"" Valor=""c""/>
      <ComandoRetornaBoolean id=""parametro2"" flag=""true""/>
    </comando>
    <ComandoExecutarAplicacao id=""Teste/Comandos/Tocar"" CaminhoExecutavel=""/usr/bin/touch"" parametros=""{0}"" EsperarAplicacaoTerminar=""S""/>
    <ComandoResetarGestores id=""Teste/Comandos/Resetar""/>
    <ComandoDispararGatilho id=""Teste/Comandos/Disparar"" gatilho=""Teste""/>
    <comandoSetarObjetoVSA id=""Teste/Comandos/SetarNome"" Objeto=""Nome"" Valor=""teste""/>
    <filtro id=""Teste/Ouvintes"">
      <comandoSetarObjetoVSA id=""AoResetar"" gatilhos=""ResetarGestoresSimples"" Objeto=""Resetado"" Valor=""sim""/>
      <ComandoResetarGestores id=""ResetarDeNovo"" gatilhos=""ResetarGestoresSimples""/>
      <comandoSetarObjetoVSA id=""AoDisparar"" gatilhos=""Teste"" Objeto=""Disparado"" Valor=""sim""/>
      <comandoMacro id=""MacroDoGatilho"" gatilhos=""Teste"" macro=""=PastaTemp""/>
    </filtro>
    <ComandoRetornaBoolean id=""Teste/Condicoes/Sim"" flag=""true""/>
    <ComandoRetornaBoolean id=""Teste/Condicoes/Nao"" flag=""false""/>
    <ComandoRetornaBoolean id=""Teste/Condicoes/NaoNegado"" flag=""false"" negarResultadoBooleano=""S""/>
    <ComandoRetornaBoolean id=""Teste/Condicoes/ComPreRequisito"" flag=""true"">
      <ComandoRetornaBoolean id=""prerequisito"" flag=""false""/>
    </ComandoRetornaBoolean>
    <blocoComandos id=""Teste/Condicoes/E"" condicao=""E"">
      <link id=""sim"" caminho=""/Teste/Condicoes/Sim""/>
      <link id=""nao"" caminho=""/Teste/Condicoes/Nao""/>
    </blocoComandos>
    <blocoComandos id=""Teste/Condicoes/Ou"" condicao=""OU"">
      <link id=""nao"" caminho=""/Teste/Condicoes/Nao""/>
      <link id=""sim"" caminho=""/Teste/Condicoes/Sim""/>
    </blocoComandos>
    <blocoComandos id=""Teste/Condicoes/EVazio"" condicao=""E""/>
    <blocoComandos id=""Teste/Condicoes/OuVazio"" condicao=""OU""/>
    <ComandoEhNulo id=""Teste/Condicoes/SemNome"" idObjeto=""Nome""/>
    <ComandoEhTipo id=""Teste/Condicoes/NomeEhTexto"" idObjeto=""Nome"" tipo=""System.String""/>
    <comandoTestarObjetoVSA id=""Teste/Condicoes/NomeEhTeste"" Objeto=""Nome"" Valor=""TESTE""/>
    <controle id=""Teste/Objetos/Painel"" controle=""System.Windows.Forms.Panel"" dock=""fill""/>
    <objeto id=""Teste/Objetos/Comando"" classe=""Tests.AddIns.ComandoJuntar""/>
    <NomeArquivo id=""Teste/Objetos/Script"" arquivo=""%PastaAddIns%Teste/Script.vb""/>
    <NomeArquivo id=""Teste/Objetos/ScriptRelativo"" arquivo=""Script.vb""/>
    <ObjetoVSA id=""Teste/Objetos/Nome"" idObjeto=""Nome""/>
    <comandoMacro id=""Teste/Macros/Soma"" macro=""=1 + 2""/>
    <comandoMacro id=""Teste/Macros/Programa"" macro=""=PastaPrograma""/>
    <comandoMacro id=""Teste/Macros/Maiuscula"" macro='=""A""'/>
    <comandoMacro id=""Teste/Macros/Minuscula"" macro='=""a""'/>
    <comandoScript id=""Teste/Scripts/Script"" arquivo=""Script.vb""/>
    <Parametro id=""Teste/Poda/FiltroDesligado"" filtro=""teste.desligado"" Valor=""x""/>
    <Parametro id=""Teste/Poda/FiltroLigado"" filtro=""teste.ligado"" Valor=""x""/>
    <Parametro id=""Teste/Poda/Plugin"" plugin=""teste.plugin"" Valor=""x""/>
    <Parametro id=""Teste/Poda/CarregarNao"" Valor=""x"">
      <link id=""carregar"" caminho=""/Teste/Condicoes/Nao""/>
    </Parametro>
    <Parametro id=""Teste/Poda/CarregarSim"" Valor=""x"">
      <ComandoRetornaBoolean id=""carregar"" flag=""true""/>
    </Parametro>
    <ComandoDefinicao id=""formPrincipal/comandos/geral"" texto=""Geral"">
      <ComandoDefinicao id=""Nomear"" texto=""Nomear"">
        <comandoSetarObjetoVSA id=""acao"" Objeto=""Atalho"" Valor=""Nomear""/>
      </ComandoDefinicao>
      <ComandoDefinicao id=""Local"" texto=""Local"">
        <comandoSetarObjetoVSA id=""acao"" Objeto=""Atalho"" Valor=""Local""/>
      </ComandoDefinicao>
    </ComandoDefinicao>
    <ComandoDefinicao id=""formPrincipal/comandos/desenho"" texto=""Desenho"">
      <ComandoDefinicao id=""Linha"" texto=""Linha"">
        <comandoSetarObjetoVSA id=""acao"" Objeto=""Atalho"" Valor=""Linha""/>
      </ComandoDefinicao>
    </ComandoDefinicao>
    <ComandoConfigurarAtalhos id=""Teste/Programa/ConfigurarAtalhos""/>
    <ComandoEnviarInformacoesComputador id=""Teste/Programa/EnviarInformacoes""/>
    <ComandoMostrarChat id=""Teste/Programa/Chat"" executavelChat=""/bin/true""/>
    <ComandoMostrarChat id=""Teste/Programa/ChatAusente"" executavelChat=""%PastaPrograma%/chat""/>
    <ComandoAtualizarZentato id=""Teste/Programa/AtualizarZentato"" CaminhoExecutavel=""{3}"" parametros=""idioma=por"" EsperarAplicacaoTerminar=""S""/>
  </extensoes>
</addin>";
    }

    /// <summary>
    /// The class that the test manifest's "comando" codon runs.
    /// </summary>
    public class ComandoJuntar : IComando
    {
        public object Executa(params object[] parametros)
        {
            return string.Join("|", parametros);
        }
    }
}
