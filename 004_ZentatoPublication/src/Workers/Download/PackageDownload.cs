/*
 * Represents one publication package to download. The constructor gets a read token for the
 * publications container, downloads the package's zipped control list, and parses it into
 * DownloadItem entries. The entries are exposed once per MD5 for downloading, and grouped by MD5
 * so one downloaded file can be copied to the other paths with the same content. Construction does
 * its network and file work synchronously and throws if the token or the list cannot be obtained.
 */
using Symeza.Cryptography;
using Zentato.Entities;
using Zentato.Publication.Entities.Download;
using Zentato.Publication.Providers;
using Zentato.Publication.Services.Download;
using SymeZa;
using SelroLin.Components.Helpers;
using System.Collections.Generic;
using System.IO;
using File = System.IO.File;
using System.Linq;
using System.Xml.Linq;

namespace Zentato.Publication.Workers.Download
{
    public class PackageDownload
    {
        #region [ Constants ]
        const string CONTROLLIST = "ControlList.xml";
        const string PUBLICATIONSCONTAINER = "publicationslist";
        #endregion

        #region [ Properties ]
        private List<DownloadItem> _downloaderItems;
        private PublicationPackageItem _publicationPackageItem;
        private string _packageDownloadListUriAddress;

        private int _publicationId;
        private int _accountId;
        #endregion

        #region [ Constructor ]
        /// <summary>
        /// serialNumber and componentId are passed on to the token request.
        /// </summary>
        public PackageDownload(PublicationPackageItem publicationPackageItem, int accountId = 0, int productId = 0, string serialNumber = null, int componentId = 0)
        {
            if(publicationPackageItem == null)
            {
                throw new System.ArgumentNullException("PublicationPackageItem must not be null");
            }
             _accountId = accountId;

            // Blocks on the asynchronous token call. An empty token throws, because the list URL
            // cannot be read without it.
            string containerToken = SasTokenProvider.GetReadContainerTokenAsync
                (
                    PUBLICATIONSCONTAINER, 
                    serialNumber, 
                    componentId
                ).GetAwaiter().GetResult().SasToken;

            if (string.IsNullOrEmpty(containerToken))
            {
                throw new System.Exception("Could not retrieve shared access signature on download process. containerSasToken can not be null or empty");
            }
            
            // set fields
            _publicationPackageItem = publicationPackageItem;
            _publicationId = _publicationPackageItem.PublicationId;
            // The URL is BaseUrl/publicationslist/publicationId with the token appended directly;
            // for id 17 that gives .../publicationslist/17 followed by the token.
            _packageDownloadListUriAddress = PathHelper.CombineUrl(_publicationPackageItem.BaseUrl, PUBLICATIONSCONTAINER, _publicationId.ToString()) + containerToken;

            Initialize();
        }
        #endregion

        #region [ properties ] 
        /// <summary>
        /// Yields the first item for each MD5, so identical files are downloaded only once.
        /// </summary>
        public IEnumerable<DownloadItem> ItemsToDownload
        {
            get
            {
                if(_downloaderItems == null)
                {
                    throw new System.ArgumentNullException("The value must be not null");
                }

                return _downloaderItems.GroupBy(i => i.MD5).Select(g => g.First());
            }
        }

        /// <summary>
        /// Rebuilt on every read. For each MD5 shared by two or more items, the first item maps to
        /// all items with that MD5 at a different path. For example, three entries for one file map
        /// the first entry to the other two. A group is skipped when its first item has no File
        /// yet, so read this after downloading.
        /// </summary>
        public Dictionary<DownloadItem, IEnumerable<DownloadItem>> DownloaderFilesToReuse
        {
            get
            {
                if (_downloaderItems == null)
                {
                    throw new System.ArgumentNullException("The value must be not null");
                }

                Dictionary<DownloadItem, IEnumerable<DownloadItem>> downloaderItemsReuseFiles = new Dictionary<DownloadItem, IEnumerable<DownloadItem>>();

                _downloaderItems
                    .GroupBy(i => i.MD5)
                    .Where(g => g.Count() > 1)
                    .Select(g => g.First())
                    .ToList()
                    .ForEach(d =>
                    {
                        if (d == null || d.File == null)
                        {
                            return;
                        }

                        // Items with the key's own path and name are excluded, so the file is
                        // never copied onto itself.
                        var x = _downloaderItems.Where(f => f != null && f.MD5 == d.MD5 && (f.RelativePath != d.RelativePath || f.Name != d.Name)).ToList();

                        if (x.Count() > 0)
                        {
                            downloaderItemsReuseFiles.Add(d, x);
                        }
                    });

                return downloaderItemsReuseFiles;
            }
        }

        /// <summary>
        /// Counts every listed entry, duplicates included, so it can be larger than the count of
        /// ItemsToDownload.
        /// </summary>
        public int TotalFilesCount
        {
            get
            {
                return _downloaderItems.Count;
            }
        }

        public int ComponentPublicationId
        {
            get
            {
                return _publicationId;
            }
        }
        #endregion

        #region [ methods ]
        /// <summary>
        /// Downloads publicationId.zip into the temp "lists" folder, extracts ControlList.xml,
        /// decrypts it, and deletes both temp files once parsed.
        /// </summary>
        private void Initialize()
        {
            string tempDestinationFolder = Path.Combine(Path.GetTempPath(), "lists");
            string tempCompressedFile = Path.Combine(tempDestinationFolder, _publicationId + DownloadWorker.ZIPEXTENSION);
            string controlList = Path.Combine(tempDestinationFolder, CONTROLLIST);

            // download copy list from server
            DownloadService downloadService = new DownloadService();
            downloadService.DownloadFile(_packageDownloadListUriAddress, tempCompressedFile);

            // Deletes any list left from another package, so the list read next comes from this
            // archive.
            if (File.Exists(controlList))
            {
                File.Delete(controlList);
            }

            Zip.Descompactar(tempCompressedFile, tempDestinationFolder);

            var cryptographer = new Cryptographer("<control-list-key>");

            XElement xmlCopyList = null;
            // Tries to read the list as an encrypted file first, and falls back to plain XML when
            // decrypting or parsing throws.
            try
            {
                xmlCopyList = XElement.Parse(cryptographer.ReadEncryptedFile(controlList));
            }
            catch
            {
                xmlCopyList = XElement.Load(controlList);
            }

            if (xmlCopyList == null)
            {
                throw new System.Exception("Unable to read publication list");
            }

            // removing donwnloaded list
            File.Delete(tempCompressedFile);
            File.Delete(controlList);

            // read publication package list
            var itemsDownload = new List<DownloadItem>();

            // Descendants walks the whole tree, so File elements are found at any depth. A missing
            // attribute throws NullReferenceException, and a non-numeric Lenght throws
            // FormatException.
            foreach (XElement file in xmlCopyList.Descendants())
            {
                if (file.Name == "File")
                {
                    // Rejects entries whose path would escape a base folder. Here the check is
                    // against the temp folder; DownloadWorker checks again against the real
                    // destination.
                    EnsurePathInsideFolder(tempDestinationFolder, file.Attribute("RelativePath").Value, file.Attribute("Name").Value);

                    DownloadItem d = new DownloadItem
                    {
                        BaseUrl = _publicationPackageItem.BaseUrl,
                        RelativeUrl = _publicationPackageItem.RelativeUrl,
                        MD5 = file.Attribute("MD5").Value,
                        Name = file.Attribute("Name").Value,
                        ZipName = file.Attribute("ZippedName").Value,
                        RelativePath = file.Attribute("RelativePath").Value,
                        Size = long.Parse(file.Attribute("Lenght").Value)
                    };

                    itemsDownload.Add(d);
                }
            }

            _downloaderItems = itemsDownload;
        }

        /// <summary>
        /// Uses the same containment rule as DownloadWorker.GetItemPath: the full path must start
        /// with the base folder plus a trailing separator.
        /// </summary>
        private static void EnsurePathInsideFolder(string baseFolder, string relativePath, string name)
        {
            string basePath = Path.GetFullPath(baseFolder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(PathHelper.CombineUrl(baseFolder, relativePath, name));

            if (!fullPath.StartsWith(basePath, System.StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException("Invalid file path in publication list: " + relativePath + "/" + name);
            }
        }

        #endregion
    }
}
