using System;
using System.IO;
using Symeza.DynamicLibraries;
using SymeZa.Repositorio;
using Xunit;

namespace Tests.AddIns
{
    [Collection("Plataforma")]
    public class RepositorioTests
    {
        private readonly PlataformaFixture m_plataforma;
        private readonly Repositorio m_repositorio = Repositorio.GetRepositorio();

        public RepositorioTests(PlataformaFixture plataforma)
        {
            m_plataforma = plataforma;
        }

        [Fact]
        public void BancoGuardaListaRemoveEDestroiPeloExecutor()
        {
            string banco = "Banco" + Guid.NewGuid().ToString("N");
            string arquivo = Path.Combine(m_plataforma.Pasta, "Local", "Repository", banco + ".sys");
            m_repositorio.SetarValor(eLocalizacaoRegistro.Local, banco, "cor", "azul");
            m_repositorio.SetarValor(eLocalizacaoRegistro.Local, banco, "largura", 60);
            m_repositorio.RemoverValor(eLocalizacaoRegistro.Local, banco, "largura");
            m_repositorio.OcultarBanco(eLocalizacaoRegistro.Local, banco);
            m_repositorio.LimparCache();

            Assert.Equal("azul", m_repositorio.ObterValor(eLocalizacaoRegistro.Local, banco, "COR"));
            Assert.Null(m_repositorio.ObterValor(eLocalizacaoRegistro.Local, banco, "largura"));
            Assert.Single(m_repositorio.ObterListaRegistros(eLocalizacaoRegistro.Local, banco));
            Assert.True(File.Exists(arquivo));

            m_repositorio.DestruirBanco(eLocalizacaoRegistro.Local, banco);
            Assert.False(File.Exists(arquivo));
            Assert.False(m_repositorio.ExisteBanco(eLocalizacaoRegistro.Local, banco));
        }

        [Fact]
        public void CadaLocalizacaoTemSeuArquivo()
        {
            string banco = "Local" + Guid.NewGuid().ToString("N");
            string local = Path.Combine(m_plataforma.Pasta, "Local", "Repository");
            string sistema = Path.Combine(m_plataforma.Pasta, "System", "Repository");
            foreach (eLocalizacaoRegistro localizacao in new[] { eLocalizacaoRegistro.HKCU, eLocalizacaoRegistro.User, eLocalizacaoRegistro.GlobalUsuario, eLocalizacaoRegistro.Remoto, eLocalizacaoRegistro.TYPE_DATABASE, eLocalizacaoRegistro.Recurso, eLocalizacaoRegistro.EmpresaProjeto, eLocalizacaoRegistro.HKLM, eLocalizacaoRegistro.LocalMaquina })
            {
                m_repositorio.SetarValor(localizacao, banco, "onde", localizacao.ToString());
            }
            m_repositorio.LimparCache();

            Assert.Equal("User", m_repositorio.ObterValor(eLocalizacaoRegistro.User, banco, "onde"));
            Assert.Equal("HKCU", m_repositorio.ObterValor(eLocalizacaoRegistro.HKCU, banco, "onde"));
            Assert.Equal("Recurso", m_repositorio.ObterValor(eLocalizacaoRegistro.Recurso, banco, "onde"));
            Assert.Equal("HKLM", m_repositorio.ObterValor(eLocalizacaoRegistro.HKLM, banco, "onde"));
            Assert.True(File.Exists(Path.Combine(local, "TYPE_DATABASE", banco + ".sys")));
            Assert.True(File.Exists(Path.Combine(sistema, "EmpresaProjeto", banco + ".sys")));
            string maquina = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Symeza", "LocalMaquina", banco + ".sys");
            Assert.True(File.Exists(maquina));
            File.Delete(maquina);
            File.Delete(Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(maquina)), "HKLM", banco + ".sys"));
            Assert.Null(m_repositorio.ObterValor(eLocalizacaoRegistro.Local, banco, "onde"));
        }

        [Fact]
        public void BancoDoRegistroQueNaoPodeSerGravadoFalha()
        {
            // A key name longer than the registry's 255 characters cannot be created.
            Assert.ThrowsAny<Exception>(() => m_repositorio.SetarValor(eLocalizacaoRegistro.Registry, new string('x', 300), "cor", "azul"));
        }

        [Fact]
        public void BibliotecaAtualTemSeusBancos()
        {
            string pasta = Path.Combine(m_plataforma.Pasta, "Biblioteca");
            var biblioteca = new Library("Cozinhas");
            biblioteca.SetarObjetoComInstancia("PastaLocal", pasta);
            m_repositorio.CurrentDynamicLibrary = biblioteca;
            try
            {
                m_repositorio.SetarValor(eLocalizacaoRegistro.Local, "Itens", "total", 3);
            }
            finally
            {
                m_repositorio.CurrentDynamicLibrary = null;
            }

            Assert.True(File.Exists(Path.Combine(pasta, "Repository", "Itens.sys")));
            Assert.Null(m_repositorio.ObterValor(eLocalizacaoRegistro.Local, "Itens", "total"));
        }
    }
}
