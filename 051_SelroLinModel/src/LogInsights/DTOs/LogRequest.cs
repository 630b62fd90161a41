/*
 * Mutable log entry with a message, severity text, exception message and free-form string
 * properties. All of them start null.
 */
using System.Collections.Generic;

namespace SelroLin.Model.LogInsights.DTOs
{
    public class LogRequest
    {
        public string Message { get; set; }

        public string Severity { get; set; }

        public string ExceptionMessage { get; set; }

        public Dictionary<string, string> Properties { get; set; }
    }
}
