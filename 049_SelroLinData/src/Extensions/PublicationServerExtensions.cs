/*
 * Turns publication-server API responses into PublicationServer entities, either one at a time or
 * as a list. The single mapping hands its nested Server and Publication to their own MapToEntity
 * extensions.
 */
using System.Collections.Generic;
using System.Linq;
using SelroLin.Model.Server.DTOs;
using SelroLin.Model.Server.Entities;

namespace SelroLin.Data.Extensions;

internal static class PublicationServerExtensions
{
    internal static PublicationServer MapToEntity(this PublicationServerGetResponse publicationServerGetResponse)
    {
        // If the response's Server is null, the entity gets a null Server, since
        // ServerExtensions.MapToEntity returns null for null input.
        return new PublicationServer(
          publicationServerGetResponse.PublicationId,
          publicationServerGetResponse.ServerId,
          publicationServerGetResponse.SyncDate,
          publicationServerGetResponse.Server.MapToEntity(),
          publicationServerGetResponse.Publication.MapToEntity()
        );
    }

    internal static List<PublicationServer> MapToEntities(this List<PublicationServerGetResponse> publicationserverGetResponse)
    {
        // An empty list also returns null, not an empty list. ServerExtensions.MapToEntities
        // differs: given zero items, it returns an empty list.
        if (publicationserverGetResponse is null || !publicationserverGetResponse.Any())
        {
            return null;
        }

        var publicationServerEntity = new List<PublicationServer>();
        foreach (var publicationServer in publicationserverGetResponse)
        {
            publicationServerEntity.Add(publicationServer.MapToEntity());
        }

        return publicationServerEntity;
    }
}
