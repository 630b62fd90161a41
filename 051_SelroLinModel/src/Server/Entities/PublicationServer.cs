/*
 * Entity linking a publication to a server with their sync date, holding both ids and the related
 * Server and Publication entities, all fixed at construction. The ids are stored separately and
 * are not checked against the nested objects.
 */
using SelroLin.Model.Publications.Entities;
using System;

namespace SelroLin.Model.Server.Entities
{
    public class PublicationServer
    {
        public int PublicationId { get; }
        public int ServerId { get; }
        public DateTime SyncDate { get; }
        public Entities.Server Server { get; }
        public Publication Publication { get; }

        public PublicationServer(int publicationId, int serverId, DateTime syncDate, Entities.Server server, Publication publication)
        {
            this.PublicationId = publicationId;
            this.ServerId = serverId;
            this.SyncDate = syncDate;
            this.Server = server;
            this.Publication = publication;
        }

    }
}
