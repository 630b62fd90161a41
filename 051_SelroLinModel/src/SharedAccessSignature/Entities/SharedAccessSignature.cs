/*
 * Shared access signature entity that records its UTC creation time.
 */
using System;

namespace SelroLin.Model.SharedAccessSignature.Entities
{
    public class SharedAccessSignature
    {
        public string SasToken { get; }
        public string ContainerUri { get; }
        public double ExpiresIn { get; }
        public DateTime CreationDateTime { get; }
        public bool IsValid { get; }
        public SharedAccessSignature(string sasToken, string containerUri, double expiresIn)
        {
            this.SasToken = sasToken;
            this.ContainerUri = containerUri;
            this.ExpiresIn = expiresIn;
            this.CreationDateTime = DateTime.UtcNow;
            // Subtracting 300 seconds leaves a five-minute margin, so this is true only when
            // ExpiresIn is above about 300: 3600 gives true, 300 gives false. The flag is computed
            // once and never updated, so it stays true after the token has expired.
            this.IsValid = DateTime.UtcNow < CreationDateTime.AddSeconds(ExpiresIn - 300);
        }
    }
}
