namespace Zentato.AuthorizationClient
{
    using Microsoft.IdentityModel.Clients.ActiveDirectory;
    using System;
    using System.IO;
    using System.Security.Cryptography;

    using Native;
    using RetryEngine;

    /// <summary>
    /// This class is a public available serializable cache as per MSDN suggested implementation:
    /// https://msdn.microsoft.com/en-us/library/azure/dn790860.aspx#ADALExtensibility
    /// 
    /// To use the cache, pass this class's instance, to the authenticationcontext.
    /// </summary>
    internal sealed class FileCache : TokenCache
    {
        /// <summary>
        /// The cache file path prefix.
        /// </summary>
        public const string CacheFilePathPrefix = ".\\temp-";

        /// <summary>
        /// The local cache file.
        /// </summary>
        public const string LocalCacheFile = @"\LocalCache.dat";

        /// <summary>
        /// The token cache file.
        /// </summary>
        public const string TokenCacheFile = @"\TokenCache.dat";

        /// <summary>
        /// The cache path.
        /// </summary>
        public string CachePath;

        /// <summary>
        /// The cache file.
        /// </summary>
        public string CacheFile;

        /// <summary>
        /// The local file.
        /// </summary>
        public string LocalFile;

        /// <summary>
        /// The identity provider Address.
        /// </summary>
        public string IdentityProviderAddress;

        /// <summary>
        /// The file lock.
        /// </summary>
        private static readonly object FileLock = new object();

        /// <summary>
        /// The identity provider.
        /// </summary>
        private readonly Uri _identityProvider;
         
        /// <summary>
        /// The zentato authentication provider.
        /// </summary>
        private readonly Uri _authProvider;

        /// <summary>
        /// The resource.
        /// </summary>
        private readonly Uri _resourceUri;

        /// <summary>
        /// The tenant.
        /// </summary>
        private readonly string _tenant;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="FileCache"/> class. 
        /// Constructor.
        /// </summary>
        /// <param name="filePath">
        /// The cache file .
        /// </param>
        /// <param name="clientID">
        /// The client id.
        /// </param>
        /// <param name="identityProvider"> 
        /// The identity Provider.
        /// </param>
        /// <param name="authProvider">
        /// The Auth Provider.
        /// </param>
        /// <param name="tenant">
        /// The tenant.
        /// </param>
        /// <param name="resourceUri">
        /// The resource Uri.
        /// </param>
        public FileCache(string filePath, string clientID, Uri identityProvider, Uri authProvider, string tenant, Uri resourceUri)
        {
            this._identityProvider = identityProvider;
            this._authProvider = authProvider;
            this._resourceUri = resourceUri;
            this._tenant = tenant;

            if (!string.IsNullOrEmpty(filePath))
            {
                this.CachePath = filePath;
            }
            else
            {
                // A relative path is resolved against the process working directory. For example,
                // clientID "abc" gives the folder ".\temp-abc".
                this.CachePath = CacheFilePathPrefix + clientID;
            }

            // CachePath is a folder and both file names start with a backslash. For example,
            // ".\temp-abc" gives ".\temp-abc\LocalCache.dat".
            this.LocalFile = this.CachePath + LocalCacheFile;
            this.CacheFile = this.CachePath + TokenCacheFile;
            // This throws when identityProvider is null, before any file is touched.
            this.IdentityProviderAddress = identityProvider.ToString();

            this.AfterAccess = this.AfterAccessNotification;
            this.BeforeAccess = this.BeforeAccessNotification;            

            // An unreadable cache must not stop construction. If decryption or deserialisation
            // fails, both files are deleted and the cache starts empty.
            if (File.Exists(this.CacheFile))
            {
                try
                {
                    // The lock is static, so every FileCache in the process shares it. Existence
                    // is checked again inside the lock because another instance may delete the
                    // file after the outer check.
                    lock (FileLock)
                    {
                        // CurrentUser scope means only the same Windows user can decrypt the file.
                        // A copy taken to another account fails here and gets deleted.
                        this.Deserialize(File.Exists(this.CacheFile) ? ProtectedData.Unprotect(File.ReadAllBytes(this.CacheFile), null, DataProtectionScope.CurrentUser) : null);
                    }
                }
                catch
                {
                    File.Delete(this.CacheFile);
                    File.Delete(this.LocalFile);
                }
            }
        }

        /// <summary>
        /// This function is a clean up (public log-out) function so that you might clear session etc. Not called internally
        /// in this class, the consuming application will call this method
        /// </summary>
        public override void Clear()
        {
            // The files are deleted before the sign-out calls, so a failed network step still
            // leaves no token on disk. File.Delete does not throw for a file that does not exist.
            base.Clear();
            File.Delete(this.CacheFile);
            File.Delete(this.LocalFile);

            Exception exception = null;
            var browser = new InternalBrowser();

            try
            {
                // Both providers are contacted even if the first fails. The exception variable
                // keeps only the latest failure.
                SimpleRetry.Retry<Exception>(() => browser.SendRequest(this._identityProvider.Host, "GET", string.Format("?wa=wsignout1.0&wreply={0}", this._resourceUri)), 3);
            }
            catch (Exception e)
            {
                exception = e;
            }

            try
            {
                SimpleRetry.Retry<Exception>(() => browser.SendRequest(this._authProvider.Host, "GET", string.Format("{0}/oauth2/logout?post_logout_redirect_uri={1}", this._tenant, this._resourceUri)), 3);
            }
            catch (Exception e)
            {
                exception = e;
            }

            // Cached browser entries for the identity provider host are cleared only when at least
            // one sign-out request failed.
            if (exception != null)
            {
                browser.ClearIECache(this._identityProvider.ToString());
            }
        }

        /// <summary>
        /// The notification when token cache is accessed.
        /// </summary>
        /// <param name="args">
        /// The token notification args.
        /// </param>
        private void BeforeAccessNotification(TokenCacheNotificationArgs args)
        {
            if (File.Exists(this.CacheFile))
            {
                lock (FileLock)
                {
                    // This reloads the file before each access, so tokens written by another
                    // instance become visible.
                    Deserialize(File.Exists(this.CacheFile) ? ProtectedData.Unprotect(File.ReadAllBytes(this.CacheFile), null, DataProtectionScope.CurrentUser) : null);
                }
            }
        }

        /// <summary>
        /// The notification when token cache is accessed.
        /// </summary>
        /// <param name="args">
        /// The token notification args.
        /// </param>
        private void AfterAccessNotification(TokenCacheNotificationArgs args)
        {
            if (this.HasStateChanged)
            {
                lock (FileLock)
                {
                    // The folder may not exist yet. CreateDirectory does nothing when it already
                    // exists.
                    Directory.CreateDirectory(this.CachePath);
                    File.WriteAllBytes(this.CacheFile, ProtectedData.Protect(this.Serialize(), null, DataProtectionScope.CurrentUser));
                    // Resetting the flag inside the lock stops the next access from writing the
                    // same state again.
                    this.HasStateChanged = false;
                }
            }
        }
    }
}
