using System;
using System.Collections.Generic;
using System.IO;
using Tests.DataAccess;
using Zentato.Publisher.Validator.Controllers;
using Zentato.Publisher.Validator.Services;
using Xunit;

namespace Tests.Libraries
{
    public class ValidatorTests
    {
        private static FileInfo Arquivo(string raiz, string relativo)
        {
            var caminho = Path.Combine(raiz, relativo);
            Directory.CreateDirectory(Path.GetDirectoryName(caminho));
            File.WriteAllText(caminho, "");
            return new FileInfo(caminho);
        }

        [Fact]
        public void ApontaArquivosComExtensaoQueAsRegrasNaoPermitem()
        {
            StandIn.ServeValidatorRules();
            var raiz = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "System");
            var permitidoNaPasta = Arquivo(raiz, "Scripts/lib/a.js");
            var permitidoEmTodas = Arquivo(raiz, "Scripts/b.xml");
            var proibido = Arquivo(raiz, "Images/c.js");
            var naRaiz = Arquivo(raiz, "d.exe");
            var validador = new Validator(ValidatorService.Instance);

            var invalidos = validador.GetInvalidSystemFilesFrom(7, new List<FileInfo> { permitidoNaPasta, permitidoEmTodas, proibido, naRaiz });

            Assert.Equal(new[] { proibido, naRaiz }, invalidos);
            Assert.Empty(validador.GetInvalidSystemFilesFrom(8, new List<FileInfo> { proibido }));
            Assert.Throws<Exception>(() => validador.GetInvalidSystemFilesFrom(7, new List<FileInfo> { new FileInfo("/tmp/fora/e.js") }));
            Assert.Throws<ArgumentException>(() => validador.GetInvalidSystemFilesFrom(0, new List<FileInfo>()));
        }
    }
}
