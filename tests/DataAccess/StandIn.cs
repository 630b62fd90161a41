using System;
using System.Configuration;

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
    }
}
