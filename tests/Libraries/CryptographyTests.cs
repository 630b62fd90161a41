using System;
using System.IO;
using Symeza.Cryptography;
using Symeza.Security.Cryptography;
using Xunit;

namespace Tests.Libraries
{
    public class CryptographyTests
    {
        [Fact]
        public void CryptographerCifraEDecifraTextoEArquivoComFrase()
        {
            var cifrado = new Cryptographer("frase secreta").Encrypt("texto com acentuação");
            Assert.NotEqual("texto com acentuação", cifrado);
            Assert.Equal("texto com acentuação", new Cryptographer("frase secreta").Decrypt(cifrado));
            Assert.Null(new Cryptographer("outra frase").Decrypt(cifrado));

            var arquivo = Path.GetTempFileName();
            new Cryptographer("frase secreta").WriteEncryptedFile("conteúdo", arquivo);
            Assert.Equal("conteúdo", new Cryptographer("frase secreta").ReadEncryptedFile(arquivo));
            File.Delete(arquivo);
            Assert.Null(new Cryptographer("frase secreta").ReadEncryptedFile(arquivo));
        }

        [Fact]
        public void DacECompactCalculamDigitosPorCodigoDeCaractere()
        {
            Assert.Equal("F", Dac.GetDac("A"));
            Assert.Equal("7", Dac.GetDac("1"));
            Assert.Equal("FDB97O", Compact.CompactTo6("ABCDEFG"));
            Assert.Throws<ArgumentException>(() => Compact.CompactTo6("ABCDEF"));
            Assert.Throws<ArgumentException>(() => Compact.CompactTo6(null));
        }
    }
}
