/*
 * Converts the update-check response into the read-only ApplicationUpdates entity; a null response
 * yields null, so callers must check before reading its fields.
 */
using SelroLin.Infrastructure.DomainEntities;
using SelroLin.Infrastructure.DTOs;

namespace SelroLin.Infrastructure.Extensions
{
    public static class UpdateGetResponseExtensions
    {
        public static ApplicationUpdates MapToEntity(this ApplicationUpdatesGetResponse updatesGetResponse)
        {
            if (updatesGetResponse == null)
            {
                return null;
            }

            return new ApplicationUpdates(updatesGetResponse.HasNewVersion, updatesGetResponse.FileUri);
        }
    }
}
