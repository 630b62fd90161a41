using System.Diagnostics;

namespace Symeza.Usability.Logs
{
    public enum eLocalization
    {
        comando
    }

    /// <summary>
    /// Records what the user does, for the usability logs; the actions go to the Trace.
    /// </summary>
    public class LogsManager
    {
        private static readonly LogsManager m_logsManager = new LogsManager();

        private LogsManager()
        {
        }

        public static LogsManager GetLogsManager()
        {
            return m_logsManager;
        }

        public void AddLogAction(eLocalization localization, string action, string path)
        {
            Trace.WriteLine(action + " " + path, localization.ToString());
        }
    }
}
