/*
 * Maps plugin response DTOs to SystemPlugin entities, one by one or as a list. Null input is
 * passed through as default instead of throwing.
 */
using System.Collections.Generic;
using SelroLin.Model.Plugins.DTOs;
using SelroLin.Model.Plugins.Entities;

namespace SelroLin.Data.Extensions
{
    internal static class SystemPluginExtensions
    {
        internal static SystemPlugin MapToEntity(this SystemPluginGetResponse systemPluginGetResponse)
        {
            // A null response yields default rather than an exception.
            if (systemPluginGetResponse is null)
            {
                return default;
            }

            return new SystemPlugin
            (
                systemPluginGetResponse.Id,
                systemPluginGetResponse.UseRightProductId,
                systemPluginGetResponse.UseRightErpCode
            );
        }

        internal static List<SystemPlugin> MapToEntities(this List<SystemPluginGetResponse> systemPluginGetResponses)
        {
            // A null list yields default, while an empty list yields a new empty list.
            if (systemPluginGetResponses is null)
            {
                return default;
            }

            var systemPlugins = new List<SystemPlugin>();
            foreach (var systemPluginGetResponse in systemPluginGetResponses)
            {
                // Null elements become default entries, so the result keeps the same count and
                // order as the input; for example, three responses with one null give three
                // entries.
                systemPlugins.Add(systemPluginGetResponse.MapToEntity());
            }

            return systemPlugins;
        }
    }
}
