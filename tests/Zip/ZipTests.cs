using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using SymeZa;
using SymeZa.Utilitarios;
using SymeZa.ZipExtras;
using Tests.AddIns;
using Xunit;

namespace Tests.SymeZaZip
{
    /// <summary>
    /// The Plataforma collection keeps error dialogs silent. eZip and ZipBuilder join paths with
    /// backslashes: the tests run with MONO_IOMAP=all, as the programs do.
    /// </summary>
    [Collection("Plataforma")]
    public class ZipTests : IDisposable
    {
        private readonly string m_pasta = Path.Combine(Path.GetTempPath(), "ZipTests", Guid.NewGuid().ToString("N"));

        public ZipTests(PlataformaFixture plataforma)
        {
            Directory.CreateDirectory(Caminho("dados", "sub"));
            File.WriteAllText(Caminho("dados", "a.txt"), "Relatório " + new string('a', 100));
            File.WriteAllText(Caminho("dados", "b.txt"), "B");
            File.WriteAllText(Caminho("dados", "sub", "c.txt"), "C");
        }

        public void Dispose()
        {
            Directory.Delete(m_pasta, true);
        }

        private string Caminho(params string[] partes)
        {
            return Path.Combine(new[] { m_pasta }.Concat(partes).ToArray());
        }

        private static string[] Nomes(string zip, string senha = null)
        {
            return eZip.ConteudoArquivoZIP(zip, senha).Cast<ZipEntry>().Select(e => e.Name).ToArray();
        }

        [Fact]
        public void CompactaVariosArquivosEListaOConteudo()
        {
            string zip = Caminho("varios.zip");
            var arquivos = new ArrayList { Caminho("dados", "a.txt"), Caminho("dados", "b.txt"), Caminho("dados", "nada.txt"), zip };

            Assert.True(Zip.Compactar(arquivos, zip));
            Assert.Equal(new[] { "a.txt", "b.txt" }, Nomes(zip));
            Assert.Equal(File.GetLastWriteTime(Caminho("dados", "b.txt")).ToString("g"),
                eZip.ConteudoArquivoZIP(zip).Cast<ZipEntry>().Last().DateTime.ToString("g"));

            // Nothing to add: no zip is left behind.
            Assert.False(Zip.Compactar(Caminho("dados", "nada.txt"), Caminho("vazio.zip")));
            Assert.False(File.Exists(Caminho("vazio.zip")));
        }

        [Fact]
        public void ComSenhaSoAbreComASenhaCerta()
        {
            string zip = Caminho("senha.zip");
            Assert.True(Zip.Compactar(new ArrayList { Caminho("dados", "a.txt"), Caminho("dados", "b.txt") }, zip, "segredo"));

            Assert.True(eZip.ConteudoArquivoZIP(zip, "segredo").Cast<ZipEntry>().All(e => e.IsCrypted));
            Assert.True(Zip.Descompactar(zip, Caminho("certa"), "segredo"));
            Assert.Equal(File.ReadAllText(Caminho("dados", "a.txt")), File.ReadAllText(Caminho("certa", "a.txt")));

            Assert.Equal("Invalid password", Assert.Throws<ZipException>(() => Zip.Descompactar(zip, Caminho("errada"), "errado")).Message);
            Assert.Throws<ZipException>(() => Zip.Descompactar(zip, Caminho("sem")));
        }

        [Fact]
        public void DescompactaComESemSobrescrever()
        {
            string zip = Caminho("b.zip");
            Zip.Compactar(Caminho("dados", "b.txt"), zip);
            Directory.CreateDirectory(Caminho("destino"));
            File.WriteAllText(Caminho("destino", "b.txt"), "local");

            Assert.True(Zip.Descompactar(zip, Caminho("destino"), false));
            Assert.Equal("local", File.ReadAllText(Caminho("destino", "b.txt")));
            Assert.True(Zip.Descompactar(zip, Caminho("destino")));
            Assert.Equal("B", File.ReadAllText(Caminho("destino", "b.txt")));
        }

        [Fact]
        public void ZipQueNaoExisteEhInformado()
        {
            ServicoCapturarErros.GetServico().IniciarCaptura();
            Assert.False(Zip.Descompactar(Caminho("nada.zip"), Caminho("destino")));
            Assert.Empty(eZip.ConteudoArquivoZIP(Caminho("nada.zip")));
            DialogoErroCollection erros = ServicoCapturarErros.GetServico().FinalizarCaptura();

            Assert.Equal("Abrindo arquivo ZIP . . .", ((DialogoErro)Assert.Single(erros)).InformacaoErro.Etapa);
            Assert.False(Directory.Exists(Caminho("destino")));
            Assert.Throws<FileNotFoundException>(() => eZip.ExplodirTodoArquivoZIP(Caminho("nada.zip"), Caminho("destino"), true, true));
        }

        [Fact]
        public void CriaDeUmaPastaAcrescentaEExplode()
        {
            string zip = Caminho("pasta.zip");
            eZip.CriarArquivoZIP(zip, Caminho("dados"), PathStyle.Relative, true, 9);
            File.WriteAllText(Caminho("novo.txt"), "novo");
            eZip.AdicionarNoArquivoZIP(zip, new ArrayList { Caminho("novo.txt") }, "", false, PathStyle.Relative, true, 9);

            Assert.Equal(new[] { "a.txt", "b.txt", "novo.txt", "sub/c.txt" }, Nomes(zip).OrderBy(n => n, StringComparer.Ordinal));
            Directory.CreateDirectory(Caminho("explodido"));
            File.WriteAllText(Caminho("explodido", "b.txt"), "local");

            eZip.ExplodirTodoArquivoZIP(zip, Caminho("explodido"), false, true);
            Assert.Equal("local", File.ReadAllText(Caminho("explodido", "b.txt")));
            Assert.Equal("C", File.ReadAllText(Caminho("explodido", "sub", "c.txt")));
            eZip.ExplodirTodoArquivoZIP(zip, Caminho("explodido"), true, true);
            Assert.Equal("B", File.ReadAllText(Caminho("explodido", "b.txt")));

            eZip.ExplodirTodoArquivoZIP(zip, Caminho("plano"), true, false);
            Assert.Equal(new[] { "a.txt", "b.txt", "c.txt", "novo.txt" },
                Directory.GetFiles(Caminho("plano")).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
        }

        [Fact]
        public void PastaComBarraNoFimESubpastaAcrescentadaPeloCaminhoInicial()
        {
            string zip = Caminho("barra.zip");
            eZip.CriarArquivoZIP(zip, Caminho("dados") + Path.DirectorySeparatorChar, PathStyle.Relative, true, 9);
            Assert.Equal(new[] { "a.txt", "b.txt", "sub/c.txt" }, Nomes(zip).OrderBy(n => n, StringComparer.Ordinal));

            Directory.CreateDirectory(Caminho("outra"));
            File.WriteAllText(Caminho("outra", "x.txt"), "x");
            string outro = Caminho("outra.zip");
            eZip.CriarArquivoZIP(outro, Caminho("outra"), PathStyle.Relative, true, 9);
            eZip.AdicionarNoArquivoZIP(outro, new ArrayList { "sub" }, Caminho("dados") + Path.DirectorySeparatorChar, true, PathStyle.Relative, true, 9);
            Assert.Equal(new[] { "sub/c.txt", "x.txt" }, Nomes(outro).OrderBy(n => n, StringComparer.Ordinal));
        }

        [Fact]
        public void ExplodirPulaEntradasForaDaPasta()
        {
            string zip = Caminho("fora.zip");
            using (var saida = new ZipOutputStream(File.Create(zip)))
            {
                foreach (string nome in new[] { "../fora.txt", "dentro.txt" })
                {
                    saida.PutNextEntry(new ZipEntry(nome));
                    saida.Write(Encoding.UTF8.GetBytes(nome), 0, nome.Length);
                }
            }

            eZip.ExplodirTodoArquivoZIP(zip, Caminho("destino"), true, true);

            Assert.Equal("dentro.txt", File.ReadAllText(Caminho("destino", "dentro.txt")));
            Assert.False(File.Exists(Caminho("fora.txt")));
        }

        [Fact]
        public void ZipBuilderGuardaOQueNaoCompensaComprimirEMarcaAVersao()
        {
            string zip = Caminho("builder.zip");
            File.Copy(Caminho("dados", "a.txt"), Caminho("dados", "sub", "interno.zip"));
            new ZipBuilder(zip, new[] { Caminho("dados", "a.txt"), Caminho("dados", "b.txt"), Caminho("dados", "sub", "interno.zip") },
                PathStyle.None, true, 5, false, "pw");

            using (var lido = new ZipFile(zip))
            {
                Assert.Equal(new[] { "a.txt:Deflated", "b.txt:Stored", "interno.zip:Stored" },
                    lido.Cast<ZipEntry>().Select(e => e.Name + ":" + e.CompressionMethod));
                Assert.True(lido.Cast<ZipEntry>().All(e => e.IsCrypted && e.Comment == "86"));
            }

            // Each data path is relative to its own folder, as a single file is.
            string relativo = Caminho("relativo.zip");
            new ZipBuilder(relativo, new[] { Caminho("dados", "sub", "c.txt"), Caminho("dados", "a.txt") }, PathStyle.Relative, true, 5, false);
            Assert.Equal(new[] { "c.txt", "a.txt" }, Nomes(relativo));
        }

        [Fact]
        public void FormatoAntigoSemSuaBibliotecaViraONovo()
        {
            // Asked for, or found in an existing zip whose entries have no version comment.
            string zip = Caminho("antigo.zip");
            string semComentario = Caminho("semComentario.zip");
            Zip.Compactar(Caminho("dados", "b.txt"), semComentario);
            ServicoCapturarErros.GetServico().IniciarCaptura();
            eZip.CriarArquivoZIP(zip, Caminho("dados"), PathStyle.Relative, false, 0, true);
            eZip.CriarArquivoZIP(semComentario, Caminho("dados"), PathStyle.Relative, false, 0);
            DialogoErroCollection erros = ServicoCapturarErros.GetServico().FinalizarCaptura();

            Assert.Equal(2, erros.Count);
            Assert.Equal("Procurando ICSharpCode.SharpZipLib.dll", ((DialogoErro)erros[0]).InformacaoErro.Etapa);
            foreach (string arquivo in new[] { zip, semComentario })
            {
                using (var lido = new ZipFile(arquivo))
                {
                    Assert.Equal(3, lido.Count);
                    Assert.Equal("86", lido[0].Comment);
                }
            }
        }
    }
}
