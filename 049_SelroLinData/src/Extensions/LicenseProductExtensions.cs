/*
 * Maps license product responses into LicenseProduct entities, either one at a time or as a
 * sequence. The sequence mapper reuses the single mapper for each element, so a null element
 * becomes a null entry.
 */
using System.Collections.Generic;
using SelroLin.Model.Products.DTOs;
using SelroLin.Model.Products.Entities;

namespace SelroLin.Data.Extensions
{
    internal static class LicenseProductExtensions
    {
        internal static LicenseProduct MapToEntity(this LicenseProductGetResponse licenseProductGetResponse)
        {
            if (licenseProductGetResponse is null)
                return null!;

            return new LicenseProduct(licenseProductGetResponse.Id, licenseProductGetResponse.Name, licenseProductGetResponse.Active, licenseProductGetResponse.Library, licenseProductGetResponse.ErpCode, licenseProductGetResponse.PublicationLinkedToLibrary, licenseProductGetResponse.ProductType);
        }

        /// <summary>
        /// Copies the input into a new list rather than returning a lazy projection; a null
        /// sequence returns null and an empty one returns an empty list.
        /// </summary>
        internal static IEnumerable<LicenseProduct> MapToEntities(this IEnumerable<LicenseProductGetResponse> licenseProductGetResponses)
        {
            if (licenseProductGetResponses is null)
                return null!;

            List<LicenseProduct> licenseProducts = new List<LicenseProduct>();

            foreach (LicenseProductGetResponse licenseProductGetResponse in licenseProductGetResponses)
            {
                licenseProducts.Add(licenseProductGetResponse.MapToEntity());
            }

            return licenseProducts;
        }
    }
}
