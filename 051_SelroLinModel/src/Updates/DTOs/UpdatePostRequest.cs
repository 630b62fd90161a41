/*
 * Request data for one applied update: serial number, update date, component id, publication
 * version, account id and library id. The constructor stores each argument as given, and all
 * properties remain publicly settable.
 */
using System;

namespace SelroLin.Model.Updates.DTOs
{
    public class UpdatePostRequest
    {
        public string SerialNumber { get; set; }
        public DateTime UpdateDate { get; set; }
        public int ComponentId { get; set; }
        public string PublicationVersion { get; set; }
        public int AccountId { get; set; }
        public string LibraryId { get; set; }

        public UpdatePostRequest(string serialNumber, DateTime updateDate, int componentId, string publicationVersion, int accountId, string libraryId)
        {
            SerialNumber = serialNumber;
            UpdateDate = updateDate;
            ComponentId = componentId;
            PublicationVersion = publicationVersion;
            AccountId = accountId;
            LibraryId = libraryId;
        }
    }
}
