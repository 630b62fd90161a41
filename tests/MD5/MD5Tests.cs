using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using SymeZa.MD5;
using SymeZa.Utilitarios;
using Tests.AddIns;
using Xunit;

namespace Tests.SymeZaMD5
{
    /// <summary>
    /// The Plataforma collection keeps error dialogs silent (SerializadorMD5 reports a bad file through one).
    /// </summary>
    [Collection("Plataforma")]
    public class MD5Tests : IDisposable
    {
        private readonly string m_pasta = Path.Combine(Path.GetTempPath(), "MD5Tests", Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public MD5Tests(PlataformaFixture plataforma)
        {
            Directory.CreateDirectory(Path.Combine(m_pasta, "App", "sub"));
            File.WriteAllText(Path.Combine(m_pasta, "App", "x.dll"), "B");
            File.WriteAllText(Path.Combine(m_pasta, "App", "sub", "y.dll"), "conteúdo y");
        }

        public void Dispose()
        {
            Directory.Delete(m_pasta, true);
        }

        private static byte[] Hash(string texto)
        {
            return System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(texto));
        }

        [Fact]
        public void ArquivoEBytesDaoOMesmoTextoSemZerosAEsquerda()
        {
            // MD5("B") = 9d5ed678fe57bcca610140957afab571: the byte 0x01 is written "1".
            Assert.Equal("9D5ED678FE57BCCA61140957AFAB571", MD5.CalcularStringMD5(Path.Combine(m_pasta, "App", "x.dll")));
            Assert.Equal("9D5ED678FE57BCCA61140957AFAB571", MD5.CalcularStringMD5(Encoding.UTF8.GetBytes("B")));
        }

        [Fact]
        public void ChaveAdicionalEntraDepoisDoArquivo()
        {
            string arquivo = Path.Combine(m_pasta, "App", "x.dll");

            Assert.Equal(Hash("Bchave mais longa que o arquivo"), MD5.CalcularMD5(arquivo, "chave mais longa que o arquivo"));
            Assert.Equal(Hash("B"), MD5.CalcularMD5(arquivo));
        }

        [Fact]
        public void GeradorEncadeiaAChaveAnterior()
        {
            var gerador = new MD5KeyGenerator();
            gerador.Compute("a");
            gerador.Compute(null);
            gerador.Compute("b");

            Assert.Equal(BitConverter.ToString(Hash(BitConverter.ToString(Hash("a")) + "b")), gerador.KeyGenerated);
            gerador.Reset();
            Assert.Equal("", gerador.KeyGenerated);
        }

        [Fact]
        public void GeradorEmLoteJuntaAsPartesSemSeparador()
        {
            var lote = new MD5BatchKeyGenerator();
            lote.Objects.AddRange(new[] { "ab", null, "c" });
            var outro = new MD5BatchKeyGenerator();
            outro.Objects.AddRange(new[] { "a", "bc" });

            Assert.Equal(BitConverter.ToString(Hash("abc")), lote.Compute());
            Assert.Equal(lote.Compute(), outro.Compute());
        }

        [Fact]
        public void RetratoDaPastaSalvoConfereAntesEDepoisDeMudar()
        {
            string retrato = Path.Combine(m_pasta, "retrato.md5");
            var serializador = new SerializadorMD5();
            serializador.ObjetoParaArquivo(new RegistroMD5Factory().Fabricar(Path.Combine(m_pasta, "App"), m_pasta), retrato);

            // Read back in another folder holding the same tree: the paths are relative to the base.
            var registro = (RegistroPastaMD5)serializador.ArquivoParaObjeto(retrato);
            Assert.Equal("App", registro.Pasta);
            Assert.Equal(new[] { "App" + Path.DirectorySeparatorChar + "x.dll" },
                registro.Filhos.Cast<IRegistroMD5>().OfType<RegistroArquivoMD5>().Select(r => r.Arquivo));
            Assert.True(registro.EstaOK(m_pasta));

            File.AppendAllText(Path.Combine(m_pasta, "App", "sub", "y.dll"), "!");
            Assert.False(registro.EstaOK(m_pasta));
            File.WriteAllText(Path.Combine(m_pasta, "App", "sub", "y.dll"), "conteúdo y");
            Assert.True(registro.EstaOK(m_pasta));
            File.Delete(Path.Combine(m_pasta, "App", "x.dll"));
            Assert.False(registro.EstaOK(m_pasta));
        }

        [Fact]
        public void FabricaRecusaCaminhoForaDaBaseOuInexistente()
        {
            var fabrica = new RegistroMD5Factory();

            Assert.Null(fabrica.Fabricar(Path.Combine(m_pasta, "App", "x.dll"), Path.Combine(m_pasta, "Outra") + Path.DirectorySeparatorChar));
            Assert.Null(fabrica.Fabricar(Path.Combine(m_pasta, "App", "nada.dll"), m_pasta));
            // The base is compared without case.
            Assert.Equal("App" + Path.DirectorySeparatorChar + "x.dll",
                ((RegistroArquivoMD5)fabrica.Fabricar(Path.Combine(m_pasta, "App", "x.dll"), m_pasta.ToUpperInvariant())).Arquivo);
        }

        [Fact]
        public void RetratoAlteradoOuDeOutroTipoNaoEhLido()
        {
            string alterado = Path.Combine(m_pasta, "alterado.md5");
            new SerializadorMD5().ObjetoParaArquivo(new RegistroMD5Factory().Fabricar(Path.Combine(m_pasta, "App"), m_pasta), alterado);
            byte[] bytes = File.ReadAllBytes(alterado);
            File.WriteAllBytes(alterado, bytes.Take(bytes.Length / 2).ToArray());
            string estranho = Path.Combine(m_pasta, "estranho.md5");
            using (FileStream stream = File.Create(estranho))
            {
                new BinaryFormatter().Serialize(stream, new RegistroEstranho());
            }

            ServicoCapturarErros.GetServico().IniciarCaptura();
            Assert.Null(new SerializadorMD5().ArquivoParaObjeto(alterado));
            Assert.Null(new SerializadorMD5().ArquivoParaObjeto(estranho));
            Assert.Null(new SerializadorMD5().ArquivoParaObjeto(Path.Combine(m_pasta, "nada.md5")));
            DialogoErroCollection erros = ServicoCapturarErros.GetServico().FinalizarCaptura();

            Assert.Equal(2, erros.Count);
            Assert.Equal("deserializar MD5", ((DialogoErro)erros[1]).InformacaoErro.Etapa);
        }
    }

    [Serializable]
    public class RegistroEstranho : IRegistroMD5
    {
        public bool EstaOK(string pastaBase)
        {
            return true;
        }
    }
}
