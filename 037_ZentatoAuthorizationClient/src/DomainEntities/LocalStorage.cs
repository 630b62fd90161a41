/*
 * Loads an account cache from a file and lets callers look up the entry for one library. The file
 * is encrypted with Windows DPAPI for the current user and holds a DataContract-serialized list of
 * entries. Reading happens once, in the constructor, under a lock shared by every instance. A
 * missing file gives an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;

namespace Zentato.AuthorizationClient.DomainEntities
{
    public class LocalCache
    {
        private static readonly object _fileLock = new object();
        private List<LocalCacheDataItem> _localCacheDataItems;
        private string _localCacheFile;

        public IEnumerable<LocalCacheDataItem> LocalCacheDataItems
        {
            get { return _localCacheDataItems; }
        }

        public LocalCache(string localCacheFile)
        {
            _localCacheFile = localCacheFile;
            _localCacheDataItems = new List<LocalCacheDataItem>();

            lock (_fileLock)
            {
                if (System.IO.File.Exists(_localCacheFile))
                {
                    // Unprotect throws CryptographicException when the file was protected by
                    // another user or is corrupted, and the constructor lets that propagate.
                    _localCacheDataItems = Deserialize<List<LocalCacheDataItem>>(
                        ProtectedData.Unprotect(System.IO.File.ReadAllBytes(_localCacheFile), null, DataProtectionScope.CurrentUser)
                        );
                }
            }
        }

        public LocalCacheDataItem GetDataItem(string library)
        {
            if (string.IsNullOrEmpty(library))
                return null;

            // Entries with no library are skipped and the match ignores case. No match returns
            // null, while two entries matching the same name make SingleOrDefault throw.
            return LocalCacheDataItems.Where(
                i => !string.IsNullOrEmpty(i.Library) && i.Library.Equals(library, StringComparison.InvariantCultureIgnoreCase)
                ).SingleOrDefault();
        }

        public T Deserialize<T>(byte[] byteArray) where T : class
        {
            // Null input gives null instead of an exception.
            if (byteArray == null)
                return null;

            using (var memoryStream = new System.IO.MemoryStream(byteArray))
                return (T)new DataContractSerializer(typeof(T)).ReadObject(memoryStream);
        }

    }

    /// <summary>
    /// Class representing the data registered in LocalCache file
    /// </summary>
    public class LocalCacheDataItem
    {
        public string TokenId { get; set; }
        public int? AccountId { get; set; }
        public string Library { get; set; }
        public string SerialNumber { get; set; }
    }
}
