using System.Collections.Generic;
using System.IO;
using System.Linq;
using Symeza.DataAccess.Enums;
using Symeza.DataAccess.RepositoryBase;
using Symeza.DataAccess.Services;
using Tests.DataAccess;
using Zentato.Entities;
using Zentato.Entities.Enums;
using Zentato.Resources.LogLayer;
using Xunit;

namespace Tests.Services
{
    public class LogLayerTests
    {
        [Fact]
        public void BuildsSavesLoadsAndRegistersALog()
        {
            var log = new Log { LogDatas = new List<LogData> { new LogData { Value = "dropped" } } };
            log.ConstructLog(eLogSource.Update, eLogType.Error, "failed",
                new List<LogData> { new LogData { LogDataType = new LogDataType { Description = "Serial" }, Value = "1" } });
            log.Add("Serial", "2");
            log.AddRange(new List<LogData> { new LogData { LogDataTypeId = 5, Value = "x" }, new LogData { LogDataTypeId = 5, Value = "y" } });
            Assert.Equal(new[] { "2", "y" }, log.LogDatas.Select(d => d.Value));

            var file = Path.GetTempFileName();
            log.SaveXml(file);
            var loaded = new Log().LoadXml(file);
            Assert.Equal("failed", loaded.Message);
            Assert.Equal(new[] { "2", "y" }, loaded.LogDatas.Select(d => d.Value));

            var service = StandIn.NewBase();
            log.Register(service);
            log.Register(service, "user", "password");
            var stored = new ResourcesRepository(new WebApiRequester(eMediaType.Json)).GetMany<Log>(service + "/Logs").ToList();
            Assert.Equal(new[] { 1, 2 }, stored.Select(l => l.LogId));
            Assert.Equal(eLogType.Error, stored[0].eLogType);
            Assert.Equal(eLogSource.Update, stored[1].eLogSource);
            Assert.Equal("Serial", stored[0].LogDatas.First().LogDataType.Description);
        }
    }
}
