using System.Globalization;
using System.Threading;
using Xunit;

namespace Tests.Libraries
{
    public class CultureTests
    {
        [Fact]
        public void MantemPortuguesEspanholEInglesEDemaisViramEnUs()
        {
            var cultura = Thread.CurrentThread.CurrentCulture;
            var culturaUi = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("pt-BR");
                Assert.Equal("pt-BR", Zentato.Globalization.CultureInfoProvider.GetDefaultCulture().Name);
                Assert.Equal("pt-BR", Zentato.Publisher.Globalization.Providers.CultureInfoProvider.GetDefaultCulture().Name);

                Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr-FR");
                Zentato.Globalization.CultureInfoProvider.SetCurrentCulture();
                Assert.Equal("en-US", Thread.CurrentThread.CurrentUICulture.Name);

                Thread.CurrentThread.CurrentCulture = new CultureInfo("es-MX");
                Zentato.Publisher.Globalization.Providers.CultureInfoProvider.SetCurrentCulture();
                Assert.Equal("es-MX", Thread.CurrentThread.CurrentCulture.Name);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = cultura;
                Thread.CurrentThread.CurrentUICulture = culturaUi;
                CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = null;
            }
        }
    }
}
