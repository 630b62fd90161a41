using System.IO;
using Zentato.Net.Proxy;
using Xunit;

namespace Tests.Libraries
{
    public class ProxyConfigTests
    {
        [Fact]
        public void SalvaECarregaAConfiguracaoDoProxy()
        {
            var arquivo = Path.GetTempFileName();
            new ProxyConfig
            {
                UseProxy = true, ProxyAuthentication = true, ProxyAddress = "127.0.0.1",
                ProxyPort = 3128, ProxyUser = "usuario", ProxyPassword = "senha"
            }.Save(arquivo);

            var lido = ProxyConfig.Load(arquivo);

            Assert.True(lido.UseProxy);
            Assert.Equal(3128, lido.ProxyPort);
            Assert.Equal("http://127.0.0.1:3128/", lido.WebProxy.Address.ToString());
            Assert.Equal("usuario", lido.WebProxy.Credentials.GetCredential(lido.WebProxy.Address, "Basic").UserName);
        }

        [Fact]
        public void SemProxyLigadoNaoHaWebProxyEArquivoIlegivelVoltaAoPadrao()
        {
            Assert.Null(new ProxyConfig { UseProxy = false, ProxyAddress = "127.0.0.1" }.WebProxy);

            var arquivo = Path.GetTempFileName();
            File.WriteAllText(arquivo, "não é xml");
            Assert.False(ProxyConfig.Load(arquivo).UseProxy);
            Assert.False(File.Exists(arquivo));
            Assert.Throws<FileNotFoundException>(() => ProxyConfig.Load(arquivo));
        }
    }
}
