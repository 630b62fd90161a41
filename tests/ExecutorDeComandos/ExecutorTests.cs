using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Symeza.Cryptography;
using Xunit;

namespace Tests.ExecutorDeComandos
{
    /// <summary>
    /// Starts SymeZa.ExecutorDeComandos.exe on command files, as the other programs do.
    /// </summary>
    public class ExecutorTests : IDisposable
    {
        private readonly string _pasta = Path.Combine(Path.GetTempPath(), "executor_" + Guid.NewGuid().ToString("N"));

        public ExecutorTests() { Directory.CreateDirectory(_pasta); }

        public void Dispose() { Directory.Delete(_pasta, true); }

        internal static int Executar(params string[] argumentos)
        {
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "bin", "SymeZa.ExecutorDeComandos.exe");
            var info = new ProcessStartInfo("mono", "\"" + Path.GetFullPath(exe) + "\" " + string.Join(" ", argumentos))
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true
            };
            using (var processo = Process.Start(info))
            {
                processo.StandardError.ReadToEnd();
                processo.WaitForExit();
                return processo.ExitCode;
            }
        }

        private int ExecutarComandos(string comandos, bool mostrarProgresso = false)
        {
            var arquivo = Path.Combine(_pasta, "comandos.xml");
            File.WriteAllText(arquivo, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<comandos titulo=\"Teste\""
                + (mostrarProgresso ? " mostrarProgresso=\"true\"" : "") + ">" + comandos + "</comandos>");
            return Executar("\"" + arquivo + "\"");
        }

        private static string Comando(string id, params string[] parametros)
        {
            var xml = "<comando id=\"" + id + "\">";
            for (int i = 0; i < parametros.Length; i += 2)
                xml += "<parametro id=\"" + parametros[i] + "\" valor=\"" + System.Security.SecurityElement.Escape(parametros[i + 1]) + "\"/>";
            return xml + "</comando>";
        }

        private string Criar(string relativo, string texto)
        {
            var caminho = Path.Combine(_pasta, relativo);
            Directory.CreateDirectory(Path.GetDirectoryName(caminho));
            File.WriteAllText(caminho, texto);
            return caminho;
        }

        [Fact]
        public void CopiarCopiaArquivoEArvoreSobrescrevendo()
        {
            var arquivo = Criar("origem/a.txt", "novo");
            Criar("origem/sub/b.txt", "b");
            Criar("destino/a.txt", "velho");

            var codigo = ExecutarComandos(
                Comando("copiar", "origem", arquivo, "destino", Path.Combine(_pasta, "unico")) +
                Comando("copiar", "origem", Path.Combine(_pasta, "origem"), "destino", Path.Combine(_pasta, "destino"),
                    "recursivo", "true", "sobrescrever", "true"));

            Assert.Equal(0, codigo);
            Assert.Equal("novo", File.ReadAllText(Path.Combine(_pasta, "unico", "a.txt")));
            Assert.Equal("novo", File.ReadAllText(Path.Combine(_pasta, "destino", "a.txt")));
            Assert.Equal("b", File.ReadAllText(Path.Combine(_pasta, "destino", "sub", "b.txt")));
        }

        [Fact]
        public void ExecutarArquivoEsperaOProgramaTerminar()
        {
            var saida = Path.Combine(_pasta, "saida.txt");
            var codigo = ExecutarComandos(
                Comando("executarArquivo", "arquivo", "/bin/sh", "parametros", "-c \"sleep 1; echo feito > '" + saida + "'\"") +
                Comando("copiar", "origem", saida, "destino", Path.Combine(_pasta, "copia")));

            Assert.Equal(0, codigo);
            Assert.Equal("feito", File.ReadAllText(Path.Combine(_pasta, "copia", "saida.txt")).Trim());
        }

        [Fact]
        public void DeletarApagaArquivoEPasta()
        {
            var arquivo = Criar("apagar.txt", "x");
            Criar("pasta/sub/c.txt", "c");

            var codigo = ExecutarComandos(
                Comando("deletar", "destino", arquivo) +
                Comando("deletar", "destino", Path.Combine(_pasta, "pasta")));

            Assert.Equal(0, codigo);
            Assert.False(File.Exists(arquivo));
            Assert.False(Directory.Exists(Path.Combine(_pasta, "pasta")));
        }

        [Fact]
        public void DescriptografarUsaAChaveCifradaDoArquivoDeComandos()
        {
            var arquivo = Path.Combine(_pasta, "cifrado.txt");
            new Cryptographer("senha do arquivo").WriteEncryptedFile("<texto>claro</texto>", arquivo);
            var chave = new Cryptographer("CHAVE_PLACEHOLDER").Encrypt("senha do arquivo");

            var codigo = ExecutarComandos(Comando("descriptografar", "origem", arquivo, "chave", chave));

            Assert.Equal(0, codigo);
            Assert.Equal("<texto>claro</texto>", File.ReadAllText(arquivo));

            // From "inicio" on, a 10-character header and then the bytes of the cipher as text.
            var bruto = Path.Combine(_pasta, "bruto.txt");
            File.WriteAllText(bruto, "ab0123456789" + new Cryptographer("senha do arquivo").Encrypt("<texto>bruto</texto>", true));
            Assert.Equal(0, ExecutarComandos(Comando("descriptografar", "origem", bruto, "chave", chave, "inicio", "2")));
            Assert.Equal("<texto>bruto</texto>", File.ReadAllText(bruto));
        }

        [Fact]
        public void SetarRegistroGravaOValor()
        {
            var valor = Guid.NewGuid().ToString();
            var codigo = ExecutarComandos(Comando("setarRegistro",
                "chave", @"HKEY_CURRENT_USER\Software\SymeZaTestes", "nome", "Valor", "valor", valor));

            Assert.Equal(0, codigo);
            Assert.Equal(valor, Registry.GetValue(@"HKEY_CURRENT_USER\Software\SymeZaTestes", "Valor", null));
        }

        [Fact]
        public void JanelaDeProgressoExecutaOsComandosEFecha()
        {
            var arquivo = Criar("origem/a.txt", "a");

            var codigo = ExecutarComandos(Comando("copiar", "origem", arquivo, "destino", Path.Combine(_pasta, "destino")), true);

            Assert.Equal(0, codigo);
            Assert.True(File.Exists(Path.Combine(_pasta, "destino", "a.txt")));
        }

        [Fact]
        public void JanelaDeProgressoPulaOsComandosSeguintesESaiComFalha()
        {
            var arquivo = Criar("ficar.txt", "x");

            var codigo = ExecutarComandos(
                Comando("copiar", "origem", Path.Combine(_pasta, "nao_existe"), "destino", Path.Combine(_pasta, "destino")) +
                "<comando id=\"deletar\" ExecutarEmCasoDeFalha=\"false\"><parametro id=\"destino\" valor=\"" + arquivo + "\"/></comando>", true);

            Assert.Equal(255, codigo);
            Assert.True(File.Exists(arquivo));
        }

        [Fact]
        public void SemJanelaUmaFalhaPulaSoOsComandosQueNaoRodamEmFalhaESaiComErro()
        {
            var apagar = Criar("apagar.txt", "x");
            var ficar = Criar("ficar.txt", "x");

            var codigo = ExecutarComandos(
                "<!-- um comentario entre os comandos -->" +
                Comando("copiar", "origem", Path.Combine(_pasta, "nao_existe"), "destino", Path.Combine(_pasta, "destino")) +
                Comando("deletar", "destino", apagar) +
                "<comando id=\"deletar\" ExecutarEmCasoDeFalha=\"false\"><parametro id=\"destino\" valor=\"" + ficar + "\"/></comando>");

            Assert.Equal(1, codigo);
            Assert.False(File.Exists(apagar));
            Assert.True(File.Exists(ficar));
        }

        [Fact]
        public void SemArgumentoOuSemArquivoDeComandosFalha()
        {
            Assert.NotEqual(0, Executar());
            Assert.NotEqual(0, Executar("\"" + Path.Combine(_pasta, "nao_existe.xml") + "\""));
        }
    }
}
