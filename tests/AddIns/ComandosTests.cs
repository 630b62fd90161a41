using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SymeZa.AddIns;
using SymeZa.Unconformity.UMB;
using Xunit;

[assembly: Tests.AddIns.SymezaAttribute]

namespace Tests.AddIns
{
    /// <summary>
    /// The mark that the update command looks for in SymezaUp.exe: the tests' assembly, copied under
    /// that name, stands in for the updater.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class SymezaAttribute : Attribute
    {
    }

    [Collection("Plataforma")]
    public class ComandosTests
    {
        private readonly PlataformaFixture m_plataforma;
        private readonly GestorAddIns m_gestor = GestorAddIns.GetGestorAddIns();

        public ComandosTests(PlataformaFixture plataforma)
        {
            m_plataforma = plataforma;
        }

        [Fact]
        public void InformacoesDoComputadorVaoAoNotificador()
        {
            var texto = new StringWriter();
            var ouvinte = new TextWriterTraceListener(texto);
            Trace.Listeners.Add(ouvinte);
            try
            {
                Assert.Equal(true, m_gestor.ExecutarCodon("/Teste/Programa/EnviarInformacoes"));
            }
            finally
            {
                Trace.Listeners.Remove(ouvinte);
            }
            ouvinte.Flush();
            Assert.Contains("Computer: " + Environment.MachineName, texto.ToString());
        }

        [Fact]
        public void ChatAbreOExecutavelOuNotificaQueNaoAbriu()
        {
            Assert.Equal(true, m_gestor.ExecutarCodon("/Teste/Programa/Chat"));

            string codigo = null;
            PlataformaFixture.Janela<UnconformityMessageBox>(janela =>
            {
                codigo = janela.Text;
                janela.Controls.OfType<Button>().Single().PerformClick();
            }, () => Assert.Equal(false, m_gestor.ExecutarCodon("/Teste/Programa/ChatAusente")));
            Assert.Equal("PRO 0135", codigo);
        }

        [Fact]
        public void AtualizarZentatoIniciaOAtualizadorValido()
        {
            string pasta = Path.Combine(m_plataforma.Pasta, "Atualizador");
            Directory.CreateDirectory(pasta);
            File.Copy(typeof(SymezaAttribute).Assembly.Location, Path.Combine(pasta, "SymezaUp.exe"), true);
            string script = Path.Combine(pasta, "atualizar.sh");
            File.WriteAllText(script, "#!/bin/sh\necho \"$@\" > \"$(dirname \"$0\")/iniciado.txt\"\n");
            Process.Start("chmod", "+x " + script).WaitForExit();

            Assert.Null(m_gestor.ExecutarCodon("/Teste/Programa/AtualizarZentato"));
            Assert.Equal("idioma=por", File.ReadAllText(Path.Combine(pasta, "iniciado.txt")).Trim());
        }
    }
}
