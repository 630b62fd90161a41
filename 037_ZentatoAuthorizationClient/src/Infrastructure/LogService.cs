/*
 * Writes messages to the Windows event log under one fixed source name, as errors, warnings or
 * information. The exception overloads walk the InnerException chain and write the text of every
 * level as one entry, each block followed by a blank line. Null exceptions and null or whitespace
 * strings are ignored without writing anything.
 */
using System;
using System.Diagnostics;

namespace Zentato.AuthorizationClient.Infrastructure
{
    public static class LogService
    {
        /// <summary>
        /// Name of the application used as the log source.
        /// Consider changing the name for only custom applications.
        /// </summary>
        private static readonly String _source = "Zentato.AuthorizationClient";

        public static void WriteMessage(String msg)
        {
            // EventLog.WriteEntry registers the source on first use when it does not exist yet,
            // which needs administrative rights. It also throws ArgumentException for a message
            // longer than the event log allows.
            EventLog.WriteEntry(_source, msg);
        }

        public static void WriteErrorLog(Exception exception)
        {
            if (exception == null)
                return;

            var errorMessage = String.Empty;

            // For example, an exception wrapping one inner exception yields two blocks in a single
            // entry: the outer one's ToString, then the inner one's.
            for (var ex = exception; ex != null; ex = ex.InnerException)
            {
                errorMessage += ex + "\n\n";
            }

            EventLog.WriteEntry(_source, errorMessage, EventLogEntryType.Error);
        }

        public static void WriteErrorLog(String error)
        {
            if (String.IsNullOrWhiteSpace(error))
                return;

            EventLog.WriteEntry(_source, error, EventLogEntryType.Error);
        }

        public static void WriteWarningLog(Exception exception)
        {
            if (exception == null)
                return;

            var warningMessage = String.Empty;

            for (var ex = exception; ex != null; ex = ex.InnerException)
            {
                warningMessage += ex + "\n\n";
            }

            EventLog.WriteEntry(_source, warningMessage, EventLogEntryType.Warning);
        }

        public static void WriteWarningLog(String error)
        {
            if (String.IsNullOrWhiteSpace(error))
                return;

            EventLog.WriteEntry(_source, error, EventLogEntryType.Warning);
        }

        public static void WriteInformationLog(Exception exception)
        {
            if (exception == null)
                return;

            var errorMessage = String.Empty;

            for (var ex = exception; ex != null; ex = ex.InnerException)
            {
                errorMessage += ex + "\n\n";
            }

            EventLog.WriteEntry(_source, errorMessage, EventLogEntryType.Information);
        }

        /// <summary>
        /// The entry level comes only from which method is called; the text itself is written
        /// unchanged.
        /// </summary>
        public static void WriteInformationLog(String error)
        {
            if (String.IsNullOrWhiteSpace(error))
                return;

            EventLog.WriteEntry(_source, error, EventLogEntryType.Information);
        }
    }
}
