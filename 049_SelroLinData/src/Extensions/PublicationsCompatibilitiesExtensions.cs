/*
 * Maps publication compatibility responses into PublicationCompatibility entities, one at a time
 * or as a list, copying the compatible component id, the component type id and the version.
 */
using SelroLin.Model.Publications.DTOs;
using SelroLin.Model.Publications.Entities;
using System.Collections.Generic;
using System.Linq;

namespace SelroLin.Data.Extensions
{
    internal static class PublicationsCompatibilitiesExtensions
    {
        internal static PublicationCompatibility MapToEntity(this PublicationCompatibilityGetResponse publicationCompatibilityGetResponse)
        {
            if (publicationCompatibilityGetResponse is null)
                return null!;

            return new PublicationCompatibility(publicationCompatibilityGetResponse.CompatibleComponentId, publicationCompatibilityGetResponse.ComptabileComponentTypeId, publicationCompatibilityGetResponse.CompatibilityVersion);
        }

        /// <summary>
        /// Unlike the other list mappers, this one returns null for both a null list and an empty
        /// list, so callers must read null as "no compatibilities"; for example an empty list gives
        /// null, while one element gives a one-item list.
        /// </summary>
        internal static List<PublicationCompatibility> MapToEntities(this List<PublicationCompatibilityGetResponse> publicationCompatibilityGetResponses)
        {
            if (publicationCompatibilityGetResponses is null || !publicationCompatibilityGetResponses.Any())
                return null!;

            List<PublicationCompatibility> publicationCompatibilities = new List<PublicationCompatibility>();

            foreach (PublicationCompatibilityGetResponse publicationCompatibilityGetResponse in publicationCompatibilityGetResponses)
            {
                publicationCompatibilities.Add(publicationCompatibilityGetResponse.MapToEntity());
            }

            return publicationCompatibilities;
        }
    }
}
