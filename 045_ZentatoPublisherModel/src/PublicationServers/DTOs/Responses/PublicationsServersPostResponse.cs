/*
 * Reports a publication-server post: an optional PublicationServersErrors value plus the
 * publication id, server id and sync date. Each argument defaults to null and setters are private,
 * so any field left unset stays null after construction.
 */
using Zentato.Publisher.Model.Exceptions;
using System;

namespace Zentato.Publisher.Model.PublicationServers.DTOs.Responses
{
    public class PublicationsServersPostResponse
    {
        public PublicationServersErrors? PublicationServerError { get; private set; }

        public int? PublicationId { get; private set; }

        public int? ServerId { get; private set; }

        public DateTime? SyncDate { get; private set; }

        public PublicationsServersPostResponse(PublicationServersErrors? publicationServerError = null, int? publicationId = null, int? serverId = null, DateTime? syncDate = null)
        {
            PublicationServerError = publicationServerError;
            PublicationId = publicationId;
            ServerId = serverId;
            SyncDate = syncDate;
        }
    }
}
