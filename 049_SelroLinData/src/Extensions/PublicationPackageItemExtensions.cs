/*
 * Maps publication package item responses into PublicationPackageItem entities. The single-item
 * mapper copies the response fields positionally into the constructor and hands the nested
 * compatibilities list to the compatibility mapper. The list mapper applies the single mapper to
 * each element in order, and null input at either level maps to null.
 */
using SelroLin.Model.Publications.DTOs;
using SelroLin.Model.Publications.Entities;
using System.Collections.Generic;

namespace SelroLin.Data.Extensions
{
    internal static class PublicationPackageItemExtensions
    {
        internal static PublicationPackageItem MapToEntity(this PublicationPackageItemGetResponse publicationPackageItemGetResponse)
        {
            if (publicationPackageItemGetResponse is null)
                return null!;

            // The arguments are positional, so their order must match the PublicationPackageItem
            // constructor; swapping two values of the same type, such as the two URLs, would still
            // compile but would map them wrongly.
            return new PublicationPackageItem(publicationPackageItemGetResponse.PublicationId,
                                              publicationPackageItemGetResponse.ComponentId,
                                              publicationPackageItemGetResponse.ComponentName,
                                              publicationPackageItemGetResponse.eComponentType,
                                              publicationPackageItemGetResponse.PublicationDate,
                                              publicationPackageItemGetResponse.PublicationVersion,
                                              publicationPackageItemGetResponse.IsVisibleOnUI,
                                              publicationPackageItemGetResponse.ComponentProductId,
                                              publicationPackageItemGetResponse.RelativeUrl,
                                              publicationPackageItemGetResponse.BaseUrl,
                                              publicationPackageItemGetResponse.Compatibilities.MapToEntities(),
                                              publicationPackageItemGetResponse.PublicationDescription,
                                              publicationPackageItemGetResponse.IsBetaVersion);
        }

        /// <summary>
        /// Returns null for a null list and an empty list for an empty one, and keeps element
        /// order.
        /// </summary>
        internal static List<PublicationPackageItem> MapToEntities(this List<PublicationPackageItemGetResponse> publicationPackageItemGetResponses)
        {
            if (publicationPackageItemGetResponses is null)
                return null!;

            List<PublicationPackageItem> publicationPackageItems = new List<PublicationPackageItem>();

            foreach (PublicationPackageItemGetResponse publicationPackageItemGetResponse in publicationPackageItemGetResponses)
            {
                publicationPackageItems.Add(publicationPackageItemGetResponse.MapToEntity());
            }

            return publicationPackageItems;
        }
    }
}
