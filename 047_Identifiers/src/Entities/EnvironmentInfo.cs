/*
 * Captures machine, user, operating system, runtime and working-directory details at construction
 * time. The fields are public, so XmlSerializer writes each one when HardwareInfo is serialized.
 */
using System;
using System.Runtime.InteropServices;

namespace Identifiers.Entities
{
    public class EnvironmentInfo
    {
        public string MachineName;
        public string UserDomainName;
        public string UserName;
        public string OSVersion;
        public string FrameworkVersion;
        public string CurrentDirectory;
        public bool Is64BitOperatingSystem;

        public EnvironmentInfo()
        {
            MachineName = Environment.MachineName;
            UserDomainName = Environment.UserDomainName;
            UserName = Environment.UserName;
            OSVersion = Environment.OSVersion.ToString();
            // Version string of the common language runtime the process runs on, not of the
            // operating system.
            FrameworkVersion = RuntimeEnvironment.GetSystemVersion();
            CurrentDirectory = Environment.CurrentDirectory;
            Is64BitOperatingSystem = Environment.Is64BitOperatingSystem;
        }
    }
}
