using System;
using System.Diagnostics;

namespace SelroLin.ExceptionHandler
{
    /// <summary>
    /// Writes to the Windows event log. The source name is passed through unchanged to
    /// EventLog.WriteEntry.
    /// </summary>
    public static class LogService
    {
        /// <summary>
        /// Write a informational message in Application log context
        /// </summary>
        /// <param name="msg">Message</param>
        /// <param name="source">Source name</param>
        public static void WriteMessage(string msg, string source)
        {
            EventLog.WriteEntry(source, msg);
        }

        /// <summary>
        /// Write a error log message in Application log context
        /// </summary>
        /// <param name="exception">Exception</param>
        /// <param name="source">Source name</param>
        public static void WriteErrorLog(Exception exception, string source)
        {
            // A null exception writes nothing to the log.
            if (exception == null)
            {
                return;
            }

            var errorMessage = string.Empty;

            while (exception != null)
            {
                // Each level's full ToString, including its stack trace, is separated by a blank
                // line, giving one log entry for the whole chain.
                errorMessage += exception.ToString() + "\n\n";
                exception = exception.InnerException;
            }

            EventLog.WriteEntry(source, errorMessage, EventLogEntryType.Error);
        }
    }
}
