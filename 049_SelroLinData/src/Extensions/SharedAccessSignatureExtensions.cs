/*
 * Converts a shared access signature response into an entity holding the SAS token, the container
 * URI and the expiry value, and maps a null response to null.
 */
using SelroLin.Model.SharedAccessSignature.DTOs;
using SelroLin.Model.SharedAccessSignature.Entities;

namespace SelroLin.Data.Extensions
{
    internal static class SharedAccessSignatureExtensions
    {
        internal static SharedAccessSignature MapToEntity(this SharedAccessSignatureResponse sharedAccessSginatureResponse)
        {
            if (sharedAccessSginatureResponse is null)
                return null!;

            return new SharedAccessSignature(sharedAccessSginatureResponse.SasToken, sharedAccessSginatureResponse.ContainerUri,sharedAccessSginatureResponse.ExpiresIn);
        }
    }
}
