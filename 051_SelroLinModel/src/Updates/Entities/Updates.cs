/*
 * Update record entity that stamps its own update date when constructed; all other values come
 * from the caller and are read-only outside the class.
 */
using Newtonsoft.Json;
using System;

namespace SelroLin.Model.Updates.Entities
{
    public class Updates
    {
        public string SerialNumber { get; private set; }
        public DateTime UpdateDate { get; private set; }
        public int ComponentId { get; private set; }
        public string PublicationVersion { get; private set; }
        public int AccountId { get; private set; }
        public string LibraryId { get; private set; }
        public Updates(string serialNumber, int componentId, string publicationVersion, int accountId, string libraryId)
        {
            SerialNumber = serialNumber;
            // Local clock time with Kind set to Unspecified, so code that checks Kind treats it as
            // neither local nor UTC.
            UpdateDate = new DateTime(DateTime.Now.Ticks, DateTimeKind.Unspecified);
            ComponentId = componentId;
            PublicationVersion = publicationVersion;
            AccountId = accountId;
            LibraryId = libraryId;
        }
    }
}
