using System.Collections.Generic;
using SymeZa.AddIns;
using SymeZa.Comando;
using SymeZa.VSA;
using Xunit;

namespace Tests.AddIns
{
    [Collection("Plataforma")]
    public class GatilhosTests
    {
        private readonly GestorComandos m_comandos = GestorComandos.GetGestorComandos();

        public GatilhosTests(PlataformaFixture plataforma)
        {
            GestorAddIns.GetGestorAddIns().CarregarCodon("/Teste/Ouvintes");
        }

        [Fact]
        public void OuvintesEComandosRespondemAoGatilho()
        {
            var ouvidos = new List<string>();
            AoDispararGatilhoHandler ouvinte = (s, e) => ouvidos.Add(e.Gatilho + ":" + (e.ObjetoGatilho != null));
            m_comandos.RegistrarOuvidor("Teste", ouvinte);
            VSARuntime.GetRuntime().DestruirInstanciaObjeto("Disparado");

            Assert.Equal(true, GestorAddIns.GetGestorAddIns().ExecutarCodon("/Teste/Comandos/Disparar"));
            m_comandos.DesregistrarOuvidor("Teste", ouvinte);
            m_comandos.DispararGatilho("teste");

            Assert.Equal(new[] { "Teste:True" }, ouvidos);
            Assert.Equal("sim", VSARuntime.GetRuntime().ObterInstanciaObjeto("Disparado"));
            Assert.Contains("Gatilho = Teste \t Macro = =PastaTemp", m_comandos.ListarGatilhosComMacros());
            Assert.Equal(eStatusGestorComandos.Nada, m_comandos.Status);
        }

        [Fact]
        public void GatilhosSuspensosDisparamUmaVezAoRetomar()
        {
            int vezes = 0;
            AoDispararGatilhoHandler ouvinte = (s, e) => vezes++;
            m_comandos.RegistrarOuvidor("Suspenso", ouvinte);

            m_comandos.SuspendGatilhos();
            m_comandos.SuspendGatilhos();
            m_comandos.DispararGatilho("Suspenso");
            m_comandos.DispararGatilho("SUSPENSO");
            m_comandos.ResumeGatilhos();
            Assert.Equal(0, vezes);
            m_comandos.ResumeGatilhos(false);
            Assert.Equal(0, vezes);
            m_comandos.ResumeGatilhos();
            Assert.Equal(1, vezes);
            m_comandos.DesregistrarOuvidores(ouvinte.Target);
        }
    }
}
