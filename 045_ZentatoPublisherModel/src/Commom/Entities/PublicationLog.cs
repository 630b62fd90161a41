/*
 * Log entry whose type text is converted into an enum as soon as it is built; the publication id
 * is attached afterwards through a setter.
 */
using System;
using Zentato.Publisher.Model.Commom.Enums;

namespace Zentato.Publisher.Model.Commom.Entities
{
    public class PublicationLog
    {
        public int PublicationId { get; private set; }

        public string LogType { get; }

        public ePublicationLogTypes Type { get; }

        public string Description { get; }

        public DateTime CreationDate { get; }

        public PublicationLog(
            string logType,
            string description,
            DateTime creationDate)
        {
            this.LogType = logType;
            // Enum.Parse is case-sensitive and throws on null or on an unknown name; a numeric
            // string still parses even if no member has that value.
            this.Type = (ePublicationLogTypes)Enum.Parse(typeof(ePublicationLogTypes), logType);
            this.Description = description;
            this.CreationDate = creationDate;
        }

        public void SetPublicationId(int publicationId)
        {
            this.PublicationId = publicationId;
        }
    }
}
