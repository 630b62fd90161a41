/*
 * Builds a Publication entity from a publication response, copying only its Active flag.
 */
using SelroLin.Model.Publications.DTOs;
using SelroLin.Model.Publications.Entities;

namespace SelroLin.Data.Extensions
{
    internal static class PublicationExtensions
    {
        internal static Publication MapToEntity(this PublicationGetResponse publicationGetResponse)
        {
            return new Publication(publicationGetResponse.Active);
        }
    }
}
