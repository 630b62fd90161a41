using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Symeza.Installer;
using Symeza.Installer.IO;
using Symeza.Installer.Translate;
using Tests.Libraries;
using Xunit;

namespace Tests.Instalador
{
    /// <summary>
    /// The deployment is one object for the whole process: the tests that load it share this
    /// collection. The registry zip is found through a backslash path (MONO_IOMAP=all).
    /// </summary>
    [Collection("Instalador")]
    public class InstaladorTests : IDisposable
    {
        private readonly string m_pasta = Path.Combine(Path.GetTempPath(), "InstaladorTests", Guid.NewGuid().ToString("N"));

        public InstaladorTests()
        {
            Directory.CreateDirectory(m_pasta);
            PassoTeste.Chamadas.Clear();
        }

        public void Dispose()
        {
            Directory.Delete(m_pasta, true);
        }

        private string Caminho(params string[] partes)
        {
            return Path.Combine(new[] { m_pasta }.Concat(partes).ToArray());
        }

        private Deployment Carregar(string passos)
        {
            string arquivo = Caminho("Setup.config");
            File.WriteAllText(arquivo, string.Format(CONFIGURACAO, passos.Replace("{0}", typeof(PassoTeste).Assembly.Location)));
            Deployment.GetDeployment().LoadFromFile(arquivo);
            return Deployment.GetDeployment();
        }

        [Fact]
        public void ConfiguracaoCarregadaAlteradaSalvaECarregadaDeNovo()
        {
            Deployment deployment = Carregar(PASSOS);
            Assert.False(deployment.EraseOutput);
            Assert.Equal("Exemplo", deployment.Product.Name);
            Folder arquivos = deployment.FolderInstall.Folders.Cast<Folder>().Single();
            Assert.Equal(eFolderType.ARQUIVO, arquivos.Type);
            Assert.Equal(3, deployment.FolderInstall.GetMemoryUsage());
            Assert.True(deployment.StepManager.Steps.ShowFinish);
            Assert.Equal("tests.instalador.passodois", deployment.StepManager.Steps[1].Class);
            Assert.Equal("4.8", deployment.FrameworkInstall.Version);

            deployment.Product.Name = "Outro";
            deployment.EraseOutput = true;
            deployment.FolderInstall.Folders.Add(new Folder { Name = "common", Type = eFolderType.BINARIO, FileCount = 2, Volume = "Zentato 5" });
            string salvo = Caminho("Salvo.config");
            deployment.SaveXml().SalvaXML(salvo);
            deployment.Product.Name = "Mudado";
            deployment.LoadFromFile(salvo);

            Assert.Equal("Outro", deployment.Product.Name);
            Assert.True(deployment.EraseOutput);
            Assert.Equal(new[] { "files:ARQUIVO:12", "common:BINARIO:2" },
                deployment.FolderInstall.Folders.Cast<Folder>().Select(p => p.Name + ":" + p.Type + ":" + p.FileCount));
            Assert.Equal(14, deployment.FolderInstall.GetCountFiles());
            // Saved as Class and Assembly, read back as CLASS and ASSEMBLY.
            Assert.Equal("Dois", deployment.StepManager.Steps[1].InterfaceStep.Title);
            Assert.True(deployment.StepManager.Steps.ShowFinish);
            Assert.Equal("4.8", deployment.FrameworkInstall.Version);
        }

        [Fact]
        public void InputPathDescompactaORegistroELeAPastaLocal()
        {
            Deployment deployment = Carregar(PASSOS);
            string registro = RepositoryReaderTests.CriarRegistro(new Hashtable
            {
                { "NOMEPROGRAMA", "Zentato" }, { "DISTRIBUICAO", "Standard" }, { "NOME", "Cozinhas" }, { "ID", "12" },
                { "CONCATSYSTEMINLOCALFOLDER", true }
            });
            Directory.CreateDirectory(Caminho("registro"));
            File.Move(registro, Caminho("registro", "Registro.sys"));
            Directory.CreateDirectory(Caminho("pacote", "Files", "System", "Repository"));
            SymeZa.Zip.Compactar(Caminho("registro", "Registro.sys"), Caminho("pacote", "Files", "System", "Repository", "Registro.sys.zip"),
                ArquivoAcao.ObterSenhaArquivoZip("Registro.sys"));

            deployment.InputPath = Caminho("pacote");

            Assert.Equal("Zentato Standard Cozinhas (12)", deployment.LocalFolder);
            Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), "Registro.sys")));

            // No registry (or one that cannot be opened): the product's name.
            deployment.InputPath = Caminho("registro");
            Assert.Equal("Exemplo", deployment.LocalFolder);
            SymeZa.Zip.Compactar(Caminho("registro", "Registro.sys"), Caminho("pacote", "Files", "System", "Repository", "Registro.sys.zip"), "outra");
            deployment.InputPath = Caminho("pacote");
            Assert.Equal("Exemplo", deployment.LocalFolder);
        }

        [Fact]
        public void PastaDeMaisDeDoisGigabytesEhMedidaSemEstourar()
        {
            Directory.CreateDirectory(Caminho("grande"));
            using (var arquivo = new FileStream(Caminho("grande", "g.bin"), FileMode.Create))
                arquivo.SetLength(3000000000L);

            Assert.Equal(3000, Folder.GetMemoryUsage(Caminho("grande")));
        }

        [Fact]
        public void FolderFromPathMedeAArvore()
        {
            Directory.CreateDirectory(Caminho("arvore", "sub", "vazia"));
            File.WriteAllBytes(Caminho("arvore", "a.bin"), new byte[1500000]);
            File.WriteAllBytes(Caminho("arvore", "sub", "b.bin"), new byte[1000000]);
            File.WriteAllBytes(Caminho("arvore", "sub", "c.bin"), new byte[10]);

            Folder pasta = Folder.FromPath(Caminho("arvore"));

            Assert.Equal("arvore", pasta.Name);
            Assert.Equal(3, pasta.FileCount);
            Assert.Equal(2, pasta.MemoryUsage);
            Assert.Equal(1000010, Folder.GetMemoryUsageInBytes(Caminho("arvore", "sub")));
            Assert.Equal(1, Folder.GetMemoryUsage(Caminho("arvore", "sub")));
            Assert.Equal(0, Folder.GetMemoryUsage(Caminho("arvore", "sub", "vazia")));
            Assert.Null(Folder.FromPath(Caminho("nada")));
        }

        /// <summary>
        /// Runs the wizard as the setup program does, one action on each tick of a timer once the
        /// window shows, and notes what the window showed before each action.
        /// </summary>
        private List<string> Assistente(params Action<Form>[] acoes)
        {
            var vistos = new List<string>();
            int proxima = 0;
            bool postada = false;
            var temporizador = new Timer { Interval = 150 };
            temporizador.Tick += (s, e) =>
            {
                var janela = Application.OpenForms.OfType<FrmSetup>().FirstOrDefault(f => f.Visible);
                // A tick may come before the action posted by the last one has run.
                if (janela == null || postada) return;
                // A wizard still open after the last action is closed, so that the test fails instead of waiting.
                if (proxima == acoes.Length) { Deployment.GetDeployment().SetupController.Cancel(true); return; }
                vistos.Add(Achar(janela, "lblTitle").Text + "|" + Achar(janela, "lblSubTitle").Text + "|" + Achar(janela, "cmdNext").Text
                    + "|" + (Achar(janela, "pnlStep").Controls[0] == Deployment.GetDeployment().StepManager.CurrentStep.InterfaceStep.UI));
                // Outside the tick, so that the quit question's own loop lets the timer tick on.
                Action<Form> acao = acoes[proxima++];
                postada = true;
                janela.BeginInvoke((Action) (() => { postada = false; acao(janela); }));
            };
            temporizador.Start();
            Deployment.GetDeployment().SetupController.Initialize();
            temporizador.Dispose();
            return vistos;
        }

        private static Control Achar(Form janela, string nome)
        {
            return janela.Controls.Find(nome, true).Single();
        }

        private static void Clicar(Form janela, string botao)
        {
            ((Button) Achar(janela, botao)).PerformClick();
        }

        [Fact]
        public void AssistenteAvancaVoltaEConclui()
        {
            Carregar(PASSOS);
            var controlador = Deployment.GetDeployment().SetupController;
            bool segurar = true;
            controlador.OnClickNext += e => e.Cancel = segurar;
            string avancar = TranslateManager.GetSingleton().Translate("Setup:Next");
            string concluir = TranslateManager.GetSingleton().Translate("Setup:Finish");

            var vistos = Assistente(
                j => { Clicar(j, "cmdNext"); segurar = false; },
                j => Clicar(j, "cmdNext"),
                j => Clicar(j, "cmdBack"),
                j => j.Close(),
                j => Clicar(j, "cmdNext"),
                j => Clicar(j, "cmdNext"));

            Assert.Equal(string.Format(TranslateManager.GetSingleton().Translate("Setup:Title"), "Exemplo"), controlador.Title);
            Assert.NotEqual(avancar, concluir);
            Assert.Equal(new[]
            {
                "Um|SubUm|" + avancar + "|True", "Um|SubUm|" + avancar + "|True", "Dois|SubDois|" + concluir + "|True",
                "Um|SubUm|" + avancar + "|True", "Um|SubUm|" + avancar + "|True", "Dois|SubDois|" + concluir + "|True"
            }, vistos);
            Assert.Equal(new[] { "Start Um", "Finish Um", "Start Dois", "Finish Dois", "Start Um", "Finish Um", "Start Dois", "Finish Dois" },
                PassoTeste.Chamadas);
            Assert.Empty(Application.OpenForms.OfType<FrmSetup>());
        }

        [Fact]
        public void CancelarPerguntaEFechaSoComSim()
        {
            Carregar(PASSOS);
            Action<string> responder = resposta =>
            {
                var pergunta = Application.OpenForms.Cast<Form>().Single(f => !(f is FrmSetup) && f.Visible && !f.InvokeRequired);
                pergunta.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == resposta).PerformClick();
            };

            var vistos = Assistente(
                j => Clicar(j, "cmdCancel"),
                j => responder("No"),
                j => Clicar(j, "cmdCancel"),
                j => responder("Yes"));

            Assert.Equal(4, vistos.Count);
            Assert.Equal(new[] { "Start Um", "Cancel Um" }, PassoTeste.Chamadas);
            Assert.Empty(Application.OpenForms.OfType<FrmSetup>());
        }

        [Fact]
        public void ConfiguracaoSemPassosNaoAbreOAssistente()
        {
            Deployment deployment = Carregar("<Steps/>");

            Assert.Throws<ArgumentOutOfRangeException>(() => deployment.SetupController.Initialize());
            Assert.Null(deployment.StepManager.CurrentStep);
            Assert.False(deployment.StepManager.Steps.ShowFinish);
        }

        [Fact]
        public void PassoDeAssemblyAusenteOuDeClasseAusente()
        {
            Assert.Throws<FileNotFoundException>(() => new Step("nao_existe.dll", "Tests.Instalador.PassoTeste").InterfaceStep);
            var erro = Assert.Throws<NullReferenceException>(() => new Step(typeof(PassoTeste).Assembly.Location, "Tests.Instalador.Nenhum").InterfaceStep);
            Assert.StartsWith("Tests.Instalador.Nenhum not found in ", erro.Message);
        }

        private const string PASSOS = @"<Steps showFinish=""y"">
        <Step assembly=""{0}"" class=""Tests.Instalador.PassoTeste""/>
        <Step assembly=""{0}"" class=""tests.instalador.passodois""/>
      </Steps>";

        private const string CONFIGURACAO = @"<?xml version=""1.0"" encoding=""utf-8""?>
<Setup>
  <Deployment ERASEOUTPUT=""False"">
    <Product Name="" Exemplo "" Executable=""Exemplo.exe""/>
    <FolderInstall>
      <Folders>
        <Folder Name=""files"" Type=""arquivo"" FileCount=""12"" MemoryUsage=""3"" Volume=""Zentato 5""/>
        <Folder Name=""bin"" Type=""BINARIO"" FileCount=""5"" MemoryUsage=""1""/>
      </Folders>
    </FolderInstall>
    <FolderRemoveCollection/>
    <StepManager>
      {0}
    </StepManager>
    <FrameworkInstall file=""ndp48.exe"" name="".NET Framework"" version=""4.8""/>
  </Deployment>
</Setup>";
    }

    /// <summary>
    /// The wizard's steps in these tests: they note each call the controller makes.
    /// </summary>
    public class PassoTeste : IStep
    {
        public static readonly List<string> Chamadas = new List<string>();

        public virtual string Title => "Um";

        public string SubTitle => "Sub" + Title;

        public UserControl UI { get; } = new UserControl();

        public void Start() => Chamadas.Add("Start " + Title);

        public void Finish() => Chamadas.Add("Finish " + Title);

        public void Cancel() => Chamadas.Add("Cancel " + Title);
    }

    public class PassoDois : PassoTeste
    {
        public override string Title => "Dois";
    }
}
