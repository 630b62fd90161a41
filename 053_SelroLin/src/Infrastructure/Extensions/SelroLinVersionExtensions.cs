/*
 * Converts the version DTO into the domain entity by copying both fields; a null DTO maps to null
 * instead of throwing, so callers must check the result.
 */
using SelroLin.Infrastructure.DomainEntities;
using SelroLin.Infrastructure.DTOs;

namespace SelroLin.Infrastructure.Extensions
{
    public static class SelroLinVersionExtensions
    {
        public static SelroLinVersion MapToEntity(this SelroLinVersionDTO selroLinVersionDTO)
        {
            if (selroLinVersionDTO == null)
            {
                return null;
            }

            return new SelroLinVersion()
            {
                UpdateVersion = selroLinVersionDTO.UpdateVersion,
                Url = selroLinVersionDTO.Url
            };
        }
    }
}
