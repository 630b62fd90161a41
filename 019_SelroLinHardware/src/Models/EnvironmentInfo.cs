/*
 * Captures facts about the running process and machine when constructed: machine, domain and user
 * names, OS and runtime versions, working directory and whether the OS is 64-bit. The values are a
 * snapshot, and the public setters let callers overwrite them later.
 */
using System;
using System.Runtime.InteropServices;

namespace SelroLin.Hardware.Models
{
    public sealed class EnvironmentInfo
    {
        public string MachineName { get; set; }
        public string UserDomainName { get; set; }
        public string UserName { get; set; }
        public string OSVersion { get; set; }
        public string FrameworkVersion { get; set; }
        public string CurrentDirectory { get; set; }
        public bool Is64BitOperatingSystem { get; set; }

        public EnvironmentInfo()
        {
            MachineName = Environment.MachineName;
            UserDomainName = Environment.UserDomainName;
            UserName = Environment.UserName;
            OSVersion = Environment.OSVersion.ToString();
            // Gives the version of the common language runtime running this code, not the OS
            // version.
            FrameworkVersion = RuntimeEnvironment.GetSystemVersion();
            CurrentDirectory = Environment.CurrentDirectory;
            Is64BitOperatingSystem = Environment.Is64BitOperatingSystem;

        }
    }
}
