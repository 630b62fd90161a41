/*
 * Response data linking a publication to a server with a sync date, carrying both ids and the
 * nested server and publication responses.
 */
using SelroLin.Model.Publications.DTOs;
using System;

namespace SelroLin.Model.Server.DTOs
{
    public class PublicationServerGetResponse
    {
        public int PublicationId { get; set; }
        public int ServerId { get; set; }
        public DateTime SyncDate { get; set; }
        public ServerGetResponse Server { get; set; }
        public PublicationGetResponse Publication { get; set; }

        public PublicationServerGetResponse() { }
    }
}
