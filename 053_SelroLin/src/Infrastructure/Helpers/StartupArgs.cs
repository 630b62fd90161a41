using SelroLin.Infrastructure.App;
using System.IO;
using System.Linq;

namespace SelroLin.Infrastructure.Helpers
{
    /// <summary>
    /// Options are matched as exact, case-sensitive tokens. A value option takes the very next
    /// token whatever it is.
    /// </summary>
    public static class StartupArgs
    {
        /// <summary>
        /// Verify if exists the StartupArgument "Silent Mode"
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public static bool SilentMode(string[] args)
        {
            var indexParameter = args.ToList().IndexOf("-s");

            if (indexParameter < 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// This method get StartupArg for Library
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public static string GetLibray(string[] args)
        {
            int indexParameter = args.ToList().IndexOf("-l");

            // The second condition rejects a flag in the last position, where no value follows it.
            if (indexParameter < 0 || indexParameter + 1 > args.Length - 1)
            {
                return null;
            }

            return args[indexParameter + 1];
        }

        /// <summary>
        /// This method get StartupArg for SerialNumber
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public static string GetSerialNumber(string[] args)
        {
            int indexParameter = args.ToList().IndexOf("-sn");

            if (indexParameter < 0 || indexParameter + 1 > args.Length - 1)
            {
                return null;
            }

            return args[indexParameter + 1];
        }

        /// <summary>
        /// This method get StartupArg for ProductCode
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public static string GetProductCode(string[] args)
        {
            int indexParameter = args.ToList().IndexOf("-pc");

            if (indexParameter < 0 || indexParameter + 1 > args.Length - 1)
            {
                return null;
            }

            return args[indexParameter + 1];
        }

        /// <summary>
        /// This method get StartupArg for SystemPath
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public static string GetSystemPath(string[] args)
        {
            int indexParameter = args.ToList().IndexOf("-p");

            if (indexParameter < 0 || indexParameter + 1 > args.Length - 1)
            {
                return null;
            }

            var argPath = args[indexParameter + 1];

            // A path that does not exist counts the same as a missing option.
            if (!Directory.Exists(argPath))
            {
                return null;
            }

            return argPath;
        }

        /// <summary>
        /// This method get Token accessed from Zentato.Start
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public static string GetJwt(string[] args)
        {
            int indexParameter = args.ToList().IndexOf("-tk");

            if (indexParameter < 0 || indexParameter + 1 > args.Length - 1)
            {
                // A missing token yields an empty string, unlike the other value options, which
                // yield null.
                return string.Empty;
            }

            var argPath = args[indexParameter + 1];

            return argPath;
        }

        /// <summary>
        /// This method verify IsAutomatic based on the arg "-a"
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public static bool IsAutomatic(string[] args)
        {
            if (args.ToList().IndexOf("-a") < 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// This method verify IsUpdateRevision based on the arg "-ur"
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public static bool IsUpdateRevision(string[] args)
        {
            if (args.ToList().IndexOf("-ur") < 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Execute command "-a"
        /// </summary>
        /// <param name="args"></param>
        /// <param name="appInfo"></param>
        public static void ExecuteA(string[] args, AppInfo appInfo)
        {
            // An automatic start forces an update during the update period. Outside it, the update
            // is forced only when the local control lists are incomplete; otherwise the app runs
            // as a tray icon.
            if (!IsAutomatic(args))
            {
                return;
            }

            appInfo.AddData("IsAutomatic", true);

            if (appInfo.IsInUpdatePeriod)
            {
                appInfo.AddData("ForceUpdate", true);
                return;
            }

            var hasUpdateLists = PublicationsHelper.HasUpdateLists();
            appInfo.AddData("ForceUpdate", !hasUpdateLists);
            appInfo.AddData("IsTrayIcon", hasUpdateLists);
        }

        /// <summary>
        /// Execute command "-ac"
        /// </summary>
        /// <param name="args"></param>
        /// <param name="appInfo"></param>
        public static void ExecuteAC(string[] args, AppInfo appInfo)
        {
            // The check for "-ac" is an exact token match, so it does not trigger or get triggered
            // by "-a".
            var indexParameter = args.ToList().IndexOf("-ac");

            if (indexParameter < 0)
            {
                return;
            }

            // Runs independently of ExecuteA; when both run, the later call decides IsTrayIcon.
            appInfo.AddData("AutomaticCheck", true);
            appInfo.AddData("IsTrayIcon", false);
        }
    }
}
