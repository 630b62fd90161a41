using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using SelroLin.Hardware.Models;
using SelroLin.Hardware.Repositories;
using Symeza.DataAccess.Enums;
using Symeza.DataAccess.RepositoryBase;
using Symeza.DataAccess.Services;
using Tests.DataAccess;
using Xunit;

namespace Tests.Services
{
    public class HardwareTests
    {
        [Fact]
        public async Task UsersSystemsRepositoryPostsTheSystemUnderItsSerialNumber()
        {
            var service = StandIn.NewBase();
            var userSystem = new UserSystem("SN-1", "P7");
            userSystem.SetHardware(new Hardware(new Processor(null, "BFEB", "CPU", "Intel"), new MotherBoard("Board", "MB1"),
                new BIOS("Bios", "B1"), new[] { new HardDrive("Disk", "42") }));

            await new UsersSystemsRepository(new WebApiRequester(eMediaType.Json), service).PostAsync(userSystem);

            var stored = new ResourcesRepository(new WebApiRequester(eMediaType.Json)).GetMany<JObject>(service + "/SerialNumbers/SN-1").Single();
            Assert.Equal("P7", (string)stored["ProductCode"]);
            Assert.Equal("BFEB", (string)stored["Hardware"]["Processor"]["ProcessorId"]);
            Assert.Equal("42", (string)stored["Hardware"]["HardDrives"][0]["Signature"]);
        }
    }
}
