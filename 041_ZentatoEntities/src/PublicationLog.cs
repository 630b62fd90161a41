using Zentato.Entities.Enums;
using System;

namespace Zentato.Entities
{
    /// <summary>
    /// One step of a publication (PublicationLogsProvider); LogType holds the name of a
    /// ePublicationLogTypes member and Type reads it back as the enum.
    /// </summary>
    public class PublicationLog
    {
        public int PublicationLogId { get; set; }
        public DateTime CreationDate { get; set; }
        public string UserName { get; set; }
        public string LogType { get; set; }
        public string Description { get; set; }

        public ePublicationLogTypes Type
        {
            get { return (ePublicationLogTypes)Enum.Parse(typeof(ePublicationLogTypes), LogType); }
        }
    }
}
