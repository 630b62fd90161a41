using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using Symeza.RepositoryReader;
using Xunit;

namespace Tests.Libraries
{
    public class RepositoryReaderTests
    {
        /// <summary>
        /// Writes a registro.sys as the reader expects it: a binary-serialized table, encrypted with
        /// the reader's own key and IV.
        /// </summary>
        internal static string CriarRegistro(Hashtable tabela)
        {
            var arquivo = Path.GetTempFileName();
            var algoritmo = new RijndaelManaged();
            using (var saida = File.Create(arquivo))
            using (var cifra = new CryptoStream(saida, algoritmo.CreateEncryptor(Encoding.ASCII.GetBytes("CRYPTO-KEY-PLACEHOLDER-32-CHARS!"), Encoding.ASCII.GetBytes("IV-PLACEHOLDER16")), CryptoStreamMode.Write))
            {
                new BinaryFormatter().Serialize(cifra, tabela);
            }
            return arquivo;
        }

        [Fact]
        public void LeORegistroSysEmZentatoInfo()
        {
            var arquivo = CriarRegistro(new Hashtable
            {
                { "NOMEPROGRAMA", "Zentato" }, { "DISTRIBUICAO", "Full" }, { "ID", "SYS" }, { "NOME", "Sistema" },
                { "SUBID", "SUB" }, { "SUBNOME", "Subsistema" }, { "CONCATSYSTEMINLOCALFOLDER", true }
            });

            var info = new ZentatoRepositoryService().GetZentatoInfo(arquivo);

            Assert.Equal("Zentato", info.ProgramName);
            Assert.Equal("Full", info.Distribution);
            Assert.Equal("SYS", info.System);
            Assert.Equal("Sistema", info.SystemName);
            Assert.Equal("SUB", info.SubSystem);
            Assert.Equal("Subsistema", info.SubSystemName);
            Assert.True(info.ConcatSystemInLocalFolder);
        }

        [Fact]
        public void ValoresAusentesOuDeOutroTipoFicamVazios()
        {
            var arquivo = CriarRegistro(new Hashtable { { "ID", 10 }, { "CONCATSYSTEMINLOCALFOLDER", "true" } });

            var info = new ZentatoRepositoryService().GetZentatoInfo(arquivo);

            Assert.Equal("", info.System);
            Assert.Equal("", info.ProgramName);
            Assert.False(info.ConcatSystemInLocalFolder);
        }

        [Fact]
        public void ArquivoAusenteOuSemTabelaDaRepositoryException()
        {
            var servico = new ZentatoRepositoryService();
            Assert.Throws<RepositoryException>(() => servico.DeserializeRepository(Path.Combine(Path.GetTempPath(), "nao_existe.sys")));
            var semTabela = CriarRegistro(new Hashtable { { "ID", new System.Uri("http://127.0.0.1/") } });
            Assert.Equal("ErrorDeserializingRepositoryFile", Assert.Throws<RepositoryException>(() => servico.DeserializeRepository(semTabela)).Message);
        }
    }
}
