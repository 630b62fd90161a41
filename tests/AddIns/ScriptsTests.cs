using System.IO;
using SymeZa.AddIns;
using SymeZa.Utilitarios;
using SymeZa.VSA;
using Xunit;

namespace Tests.AddIns
{
    [Collection("Plataforma")]
    public class ScriptsTests
    {
        private readonly PlataformaFixture m_plataforma;
        private readonly GestorAddIns m_gestor = GestorAddIns.GetGestorAddIns();

        public ScriptsTests(PlataformaFixture plataforma)
        {
            m_plataforma = plataforma;
        }

        [Fact]
        public void MacrosEScriptsRodamNoEngineVSA()
        {
            string programa = Path.Combine(m_plataforma.Pasta, "Program");
            Assert.Equal(3, m_gestor.ExecutarCodon("/Teste/Macros/Soma"));
            Assert.Equal(programa, m_gestor.ExecutarCodon("/Teste/Macros/Programa"));
            Assert.Equal("A", m_gestor.ExecutarCodon("/Teste/Macros/Maiuscula"));
            Assert.Equal("a", m_gestor.ExecutarCodon("/Teste/Macros/Minuscula"));
            Assert.Equal("script em " + programa, m_gestor.ExecutarCodon("/Teste/Scripts/Script"));

            var fabrica = new VSAHostFactory(VSARuntime.GetRuntime());
            VSAHost host = fabrica.FabricarScript("Class Conta\n Function Dobro(n As Integer) As Integer\n  Return n * 2\n End Function\nEnd Class");
            Assert.Equal(42, host.Executar("Dobro", new object[] { 21 }));
            Assert.Equal(4, fabrica.FabricarMacro("=2 + 2").Executar());
            VSARuntime.GetRuntime().Aliases.Add(new SymeZa.VSA.Aliases.Alias("Largura", "2"));
            VSARuntime.GetRuntime().Aliases.Add(new SymeZa.VSA.Aliases.Alias("Altura", "3"));
            Assert.Equal(6, fabrica.FabricarScript("Class Area\n Function Calcular() As Integer\n  Return {Largura}*{Altura}\n End Function\nEnd Class").Executar("Calcular", new object[0]));
            Assert.Null(fabrica.FabricarDoArquivo(Path.Combine(m_plataforma.Pasta, "nenhum.vb")));
        }

        [Fact]
        public void CodonsDeObjetosVSA()
        {
            VSARuntime.GetRuntime().DestruirInstanciaObjeto("Nome");
            Assert.Equal(true, m_gestor.ExecutarCodon("/Teste/Condicoes/SemNome"));
            Assert.Equal(false, m_gestor.ExecutarCodon("/Teste/Condicoes/NomeEhTexto"));

            Assert.Equal(true, m_gestor.ExecutarCodon("/Teste/Comandos/SetarNome"));
            Assert.Equal("teste", (m_gestor.CarregarCodon("/Teste/Objetos/Nome") as SymeZa.AddIns.Codons.ICodonObjeto).Objeto);
            Assert.Equal(false, m_gestor.ExecutarCodon("/Teste/Condicoes/SemNome"));
            Assert.Equal(true, m_gestor.ExecutarCodon("/Teste/Condicoes/NomeEhTexto"));
            Assert.Equal(true, m_gestor.ExecutarCodon("/Teste/Condicoes/NomeEhTeste"));
        }

        [Fact]
        public void ErroDeCompilacaoChegaPeloSite()
        {
            ServicoCapturarErros.GetServico().IniciarCaptura();
            VSAHost host = new VSAHostFactory(VSARuntime.GetRuntime()).FabricarScript("Class Falha\n Function F() As Object\n  Return NaoDeclarado\n End Function\nEnd Class");
            object resultado = host.Executar();
            DialogoErroCollection erros = ServicoCapturarErros.GetServico().FinalizarCaptura();

            Assert.Null(resultado);
            Assert.Equal("Compilando o script", erros[0].InformacaoErro.Etapa);
            Assert.StartsWith("Erro [30451/0] (linha = 3, coluna = 10)", erros[0].InformacaoErro.InformacoesAdicionais);
            Assert.Contains("Return NaoDeclarado", erros[0].InformacaoErro.InformacoesAdicionais);
            Assert.False(host.VSAEngine.IsCompiled);
        }

        [Fact]
        public void RuntimeGuardaObjetosEExpandeVariaveis()
        {
            VSARuntime runtime = VSARuntime.GetRuntime();
            Assert.Same(SymeZa.Comando.GestorComandos.GetGestorComandos(), runtime.ObterInstanciaObjeto("GestorComandos"));
            runtime.SetarObjetoComInstancia("Largura", 60);
            Assert.Equal(60, runtime.ObterInstanciaObjeto("LARGURA"));
            Assert.Equal("60 em " + m_plataforma.PastaAddIns + " e %Nenhuma%", runtime.ProcessarVariaveisVSA("%Largura% em %PastaAddIns% e %Nenhuma%"));
            runtime.DestruirInstanciaObjeto("Largura");
            Assert.Null(runtime.ObterInstanciaObjeto("Largura"));
            Assert.Equal("%Largura%", runtime.ProcessarVariaveisVSA("%Largura%"));

            runtime.Set("Visivel", true);
            runtime.Set("Rotulo", "x");
            Assert.True(runtime.Get<bool>("Visivel"));
            Assert.Equal("x", runtime.Get<string>("Rotulo"));
        }
    }
}
