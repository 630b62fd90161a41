/*
 * Maps server API responses to Server entities, copying every field across unchanged. The sequence
 * overload calls the single mapping once per element.
 */
using System.Collections.Generic;
using SelroLin.Model.Server.DTOs;
using SelroLin.Model.Server.Entities;

namespace SelroLin.Data.Extensions;

internal static class ServerExtensions
{
    internal static Server MapToEntity(this ServerGetResponse serverGetResponse)
    {
        // A null response maps to null. Callers such as the PublicationServer mapping therefore
        // get a null Server rather than an exception.
        if (serverGetResponse is null)
        {
            return null;
        }

        return new Server(
            serverGetResponse.ServerId,
            serverGetResponse.Name,
            serverGetResponse.Uri,
            serverGetResponse.StorageFiles,
            serverGetResponse.StorageList,
            serverGetResponse.IsPrimary,
            serverGetResponse.Priority
        );
    }

    internal static IEnumerable<Server> MapToEntities(this IEnumerable<ServerGetResponse> serverGetResponses)
    {
        // Only a null sequence returns null. An empty sequence gives an empty list, and a null
        // element becomes a null entry.
        if (serverGetResponses is null)
        {
            return null;
        }

        // The result is built as a list straight away, so the source is enumerated exactly once.
        var servers = new List<Server>();
        foreach (var server in serverGetResponses)
        {
            servers.Add(server.MapToEntity());
        }

        return servers;
    }
}
