using System;
using System.Linq;
using Identifiers;
using Symeza.DataAccess.Enums;
using Symeza.DataAccess.RepositoryBase;
using Symeza.DataAccess.Services;
using Symeza.Security.Cryptography;
using Tests.DataAccess;
using Zentato.Entities;
using Xunit;

namespace Tests.Services
{
    public class IdentifiersTests
    {
        [Fact]
        public void MachineCodeCarriesItsCheckCharactersAndVersion()
        {
            var code = ZentatoIdentifier.Get("ABC123", 14);

            Assert.Equal(10, code.Length);
            Assert.StartsWith("ABC123", code);
            Assert.Equal('4', code[9]);
            Assert.Equal(Dac.GetDac(code.Remove(8, 1)), code.Substring(8, 1));
            Assert.Throws<ArgumentException>(() => ZentatoIdentifier.Get("ABC12", 14));
            Assert.Throws<ArgumentException>(() => ZentatoIdentifier.Get("ABC123", 20));
        }

        [Fact]
        public void VersionIdentifierTakesVersionsElevenToNineteen()
        {
            Assert.Equal("4", ZentatoVersionIdentifier.GetIdentifier(14));
            Assert.Equal(14, ZentatoVersionIdentifier.GetZentatoVersion(4));
            Assert.Throws<ArgumentException>(() => ZentatoVersionIdentifier.GetIdentifier(10));
        }

        [Fact]
        public void LogHelperRegistersTheHardwareInformation()
        {
            var service = StandIn.NewBase();
            new LogHelper("P7", "SN-1", "user").Register(service);

            var stored = new ResourcesRepository(new WebApiRequester(eMediaType.Json)).GetMany<HardwareInformation>(service + "/HardwareInformations").Single();
            Assert.Equal("P7", stored.ProductCode);
            Assert.Equal("user", stored.Login);
            Assert.Equal(Environment.MachineName, stored.XElementContent.Element("EnviromnentInfo").Element("MachineName").Value);
        }
    }
}
