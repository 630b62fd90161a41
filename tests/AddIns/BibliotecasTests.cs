using System.IO;
using Symeza.DynamicLibraries;
using Symeza.DynamicLibraries.Exceptions;
using Symeza.DynamicLibraries.Factories;
using SymeZa.VSA;
using Xunit;

namespace Tests.AddIns
{
    [Collection("Plataforma")]
    public class BibliotecasTests
    {
        private readonly string m_pasta;

        public BibliotecasTests(PlataformaFixture plataforma)
        {
            m_pasta = Path.Combine(plataforma.Pasta, "Libraries");
        }

        [Fact]
        public void GestorCarregaBibliotecasDaPastaENenhumaAtivaSemLicenca()
        {
            File.WriteAllText(Path.Combine(m_pasta, "Cozinhas.library"),
                "<library id=\"Cozinhas\"><pasta id=\"PastaLocal\" valor=\"%PastaLocal%/Cozinhas\"/><pasta id=\"PastaSistema\" valor=\"Cozinhas\"/></library>");
            File.WriteAllText(Path.Combine(m_pasta, "Outro.library"), "<catalogo id=\"x\"/>");

            LibraryManager.GetInstance().Initialize("SN-0001", null);
            LibraryCollection bibliotecas = LibraryCollectionFactory.Fabricate(m_pasta);

            Assert.Empty(LibraryManager.GetInstance().ActiveLibraries);
            Library cozinhas = Assert.Single(bibliotecas);
            Assert.Equal("Cozinhas", cozinhas.Id);
            Assert.Equal(Path.Combine(VSARuntime.GetRuntime().ObterInstanciaObjeto("PastaLocal") as string, "Cozinhas"), cozinhas.ObterInstanciaObjeto("PastaLocal"));
            Assert.Equal(Path.Combine(m_pasta, "Cozinhas"), cozinhas.ObterInstanciaObjeto("PASTASISTEMA"));

            LibraryManager.GetInstance().AddLibrary(Path.Combine(m_pasta, "Cozinhas.library"));
            Assert.Empty(LibraryManager.GetInstance().ActiveLibraries);
            Assert.Throws<LibraryException>(() => LibraryCollectionFactory.Fabricate(Path.Combine(m_pasta, "nenhuma")));
        }
    }
}
