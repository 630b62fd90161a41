using System;
using System.IO;
using SelroLin.JaldaRen;
using Symeza.Cryptography;
using Xunit;

namespace Tests.JaldaRen
{
    public class UpdateConfigurationsTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "jaldaren_" + Guid.NewGuid().ToString("N"));

        public void Dispose() { if (Directory.Exists(_folder)) Directory.Delete(_folder, true); }

        private string ConfigFile => Path.Combine(_folder, @"Config", "MelreNia", "melreNia.config");

        [Fact]
        public void SavesTheEncryptedConfigAndLoadsItBack()
        {
            new UpdateConfigurations
            {
                ConfigFilePath = ConfigFile, SerialNumber = "SN-123", ProductKey = "PK", ZentatoVersion = "5.2.140",
                SystemId = "LIB7", LastRun = new DateTime(2024, 3, 5, 14, 30, 0), Interval = 7, IsServer = true, ComputerName = "PC1"
            }.SaveConfigurations();

            Assert.DoesNotContain("SN-123", File.ReadAllText(ConfigFile));

            var loaded = new UpdateConfigurations { ConfigFilePath = ConfigFile };
            loaded.LoadConfigurations();

            Assert.Equal("SN-123", loaded.SerialNumber);
            Assert.Equal("PK", loaded.ProductKey);
            Assert.Equal("5.2.140", loaded.ZentatoVersion);
            Assert.Equal("LIB7", loaded.SystemId);
            Assert.Equal(new DateTime(2024, 3, 5), loaded.LastRun);
            Assert.Equal(7, loaded.Interval);
            Assert.True(loaded.IsServer);
            Assert.False(loaded.CheckFactoryUpdate);
            Assert.Equal("PC1", loaded.ComputerName);
        }

        [Fact]
        public void MissingOrUnreadableConfigFailsAndBadValuesReadAsDefaults()
        {
            var config = new UpdateConfigurations { ConfigFilePath = ConfigFile };
            Assert.Throws<FileNotFoundException>(() => config.LoadConfigurations());

            Directory.CreateDirectory(Path.GetDirectoryName(ConfigFile));
            new Cryptographer("another key").WriteEncryptedFile("<CONFIGURATIONS/>", ConfigFile);
            Assert.Equal("Cannot read Xml Config file", Assert.Throws<Exception>(() => config.LoadConfigurations()).Message);

            new Cryptographer().WriteEncryptedFile("<CONFIGURATIONS><INTERVAL>x</INTERVAL><ISSERVER>sim</ISSERVER></CONFIGURATIONS>", ConfigFile);
            config.LoadConfigurations();
            Assert.Equal(0, config.Interval);
            Assert.False(config.IsServer);

            config.SaveConfigurations();
            Assert.DoesNotContain("INTERVAL", new Cryptographer().ReadEncryptedFile(ConfigFile));
        }
    }
}
