/*
 * Reads four Win32_Processor properties through WmiHelper when the class is first touched, then
 * picks one as Identifier. Each field joins end to end the strings GetValues returns, and
 * GetValues reads only the first processor instance WMI reports.
 */
using System.Collections.Generic;
using System.Linq;

namespace Identifiers.Entities
{
    public static class Cpu
    {
        public static readonly string UniqueId;
        public static readonly string ProcessorId;
        public static readonly string Name;
        public static readonly string Manufacturer;
        public static readonly string Identifier;

        static Cpu()
        {
            IEnumerable<string> processorIds = WmiHelper.GetValues(
                "Win32_Processor",
                "ProcessorId");

            ProcessorId = processorIds.Aggregate((i, j) => i + j);

            IEnumerable<string> uniqueIds = WmiHelper.GetValues(
               "Win32_Processor",
               "UniqueId");

            UniqueId = uniqueIds.Aggregate((i, j) => i + j);

            IEnumerable<string> names = WmiHelper.GetValues(
               "Win32_Processor",
               "Name");

            Name = names.Aggregate((i, j) => i + j);

            IEnumerable<string> manufacturers = WmiHelper.GetValues(
               "Win32_Processor",
               "Manufacturer");

            Manufacturer = manufacturers.Aggregate((i, j) => i + j);

            // Must run after the four fields above are assigned, because GetIdentifier reads them.
            Identifier = GetIdentifier();
        }

        /// <summary>
        /// Returns the first non-empty value of UniqueId, ProcessorId and Name, in that order, and
        /// otherwise Manufacturer, even if it is null or empty. For example, an empty UniqueId and
        /// a ProcessorId of "ABC" give "ABC".
        /// </summary>
        private static string GetIdentifier()
        {
            if (!string.IsNullOrEmpty(UniqueId))
            {
                return UniqueId;
            }

            if (!string.IsNullOrEmpty(ProcessorId))
            {
                return ProcessorId;
            }

            if (!string.IsNullOrEmpty(Name))
            {
                return Name;
            }

            return Manufacturer;
        }
    }
}
