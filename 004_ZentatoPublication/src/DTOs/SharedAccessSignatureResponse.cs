using System;

namespace Zentato.Publication.DTOs
{
    /// <summary>
    /// Represents a shared access signature creation response.
    /// </summary>
    public sealed class SharedAccessSignatureResponse
    {
        /// <summary>
        /// Gets or sets the token to access the Azure container.
        /// </summary>
        public string SasToken { get; set; }

        /// <summary>
        /// Gets or sets the Azure container Uri.
        /// </summary>
        public string ContainerUri { get; set; }

        /// <summary>
        /// Gets or sets how many seconds will this instance be valid.
        /// </summary>
        public double ExpiresIn { get; set; }

        /// <summary>
        /// Gets when was the creation of this instance.
        /// </summary>
        public DateTime CreationDateTime { get; }

        /// <summary>
        /// Gets if the shared access signature is still valid or not.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // Treats the token as expired 300 seconds before its real expiry, so a request
                // made near the end still succeeds. With ExpiresIn 3600 it reports invalid after
                // 3300 seconds; with ExpiresIn 300 or less it is never valid.
                return DateTime.UtcNow
                    < this.CreationDateTime.AddSeconds(this.ExpiresIn - 300);
            }
        }

        /// <summary>
        /// The expiry clock starts when this object is built, not when the token was issued on the
        /// server.
        /// </summary>
        public SharedAccessSignatureResponse()
        {
            this.CreationDateTime = DateTime.UtcNow;
        }
    }
}
