/*
 * Holds a SasToken with a UTC creation time stamp so that IsValid can check for expiry.
 */
using System;

namespace Zentato.Publisher.Model.SharedAccessSignature.Entities
{
    public class SharedAccessSignature
    {
        private const double SafetyBufferSeconds = 120;

        public string SasToken { get; }

        public string ContainerUri { get; }

        public double ExpiresIn { get; }

        public DateTime CreationDateTime { get; }

        /// <summary>
        /// Treats the token as expired 120 seconds early. With ExpiresIn 3600 it is valid for the
        /// first 3480 seconds after creation, and an ExpiresIn of 120 or less makes it invalid at
        /// once.
        /// </summary>
        public bool IsValid => DateTime.UtcNow < CreationDateTime.AddSeconds(ExpiresIn - SafetyBufferSeconds);

        public SharedAccessSignature(string sasToken, string containerUri, double expiresIn)
        {
            SasToken = sasToken;
            ContainerUri = containerUri;
            ExpiresIn = expiresIn;
            CreationDateTime = DateTime.UtcNow;
        }
    }
}
