using System;
using System.Configuration;
using System.IO;

namespace Tests.DataAccess
{
    /// <summary>Addresses on the stand-in server (stubs/Servers) that .ci/run starts.</summary>
    internal static class StandIn
    {
        /// <summary>A base address of its own for each test, so that tests share no collection.</summary>
        public static string NewBase()
        {
            return ConfigurationManager.AppSettings["standInServer"] + "/t" + Guid.NewGuid().ToString("N");
        }

        /// <summary>A path in the stand-in's data folder (STANDIN_DATA), whose files it serves.</summary>
        public static string Data(string path)
        {
            var data = Environment.GetEnvironmentVariable("STANDIN_DATA") ?? throw new InvalidOperationException("STANDIN_DATA: the stand-in's data folder");
            return Path.Combine(data, path);
        }

        /// <summary>
        /// The validator rules (006) at the validatorRulesPath of App.config: component 7 may hold
        /// .xml files everywhere under System and .js files under System/Scripts. The rules are read
        /// once a process, so every test serves the same ones.
        /// </summary>
        public static void ServeValidatorRules()
        {
            var rules = Data("PublisherValidator/rulesValidator.json");
            Directory.CreateDirectory(Path.GetDirectoryName(rules));
            File.WriteAllText(rules, "{ \"ComponentIdsToValidate\": [7], \"AllowedExtensions\": [\".xml\"]," +
                " \"AllowedExtensionsByDirectory\": [ { \"DirectoryName\": \"Scripts\", \"Extensions\": [\".js\"] } ] }");
        }
    }
}
