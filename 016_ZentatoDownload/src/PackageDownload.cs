/*
 * Building an instance downloads a publication's zipped control list, unpacks it in a temp folder,
 * reads it as encrypted or plain XML, and turns each File element into a DownloadItem.
 * ItemsToDownload keeps one item per MD5. DownloaderFilesToReuse maps items that already have a
 * File to the other paths that share their hash. Construction does network and disk work and
 * throws if any of it fails.
 */
using Zentato.Entities;
using SelroLin.Components.Helpers;
using SymeZa;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using File = System.IO.File;
using System.Xml.Linq;
using System.Security.Cryptography;
using System.Collections;
using Symeza.Cryptography;
using Zentato.Download.Entities;

namespace Zentato.Download
{
    public class PackageDownload
    {
        #region Private fields

        const string CONTROLLIST = "ControlList.xml";
        const string CONTAINER = "publicationslist";

        List<DownloadItem> _downloaderItems;
        PublicationPackageItem _publicationPackageItem;
        String _packageDownloadListUriAddress;
        private int _publicationId;

        #endregion

        #region Constructor

        public PackageDownload(PublicationPackageItem publicationPackageItem)
        {
            if (publicationPackageItem == null)
                throw new ArgumentNullException("PublicationPackageItem must be not null");

            _publicationPackageItem = publicationPackageItem;
            _publicationId = _publicationPackageItem.PublicationId;
            _packageDownloadListUriAddress = PathHelper.CombineUrl(_publicationPackageItem.BaseUrl, CONTAINER, _publicationId.ToString());

            Initialize();
        }

        #endregion

        #region Properties

        public IEnumerable<DownloadItem> ItemsToDownload 
        {
            // This is a deferred query that keeps the first item, in list order, for each MD5.
            get
            {
                if (_downloaderItems == null)
                    throw new ArgumentNullException("The value must be not null");

                //Filter for files to be downloaded
                return _downloaderItems.GroupBy(i => i.MD5).Select(g => g.First());
            }
        }

        public Dictionary<DownloadItem, IEnumerable<DownloadItem>> DownloaderFilesToReuse
        {
            get
            {
                if (_downloaderItems == null)
                    throw new ArgumentNullException("The value must be not null");

                // Only hashes listed more than once qualify, and only the first item of each is a
                // candidate. If that item has no File, the whole group is skipped, even if a later
                // duplicate has one.
                var downloaderItemsReuseFiles = new Dictionary<DownloadItem, IEnumerable<DownloadItem>>();
                //filter of files that can be reused
                _downloaderItems.GroupBy(i => i.MD5).Where(g => g.Count() > 1).Select(g => g.First()).ToList().ForEach(d => {
                    if (d == null || d.File == null)
                        return;

                    // Duplicates are items with the same MD5 at a different path. For example,
                    // three entries with one hash give the first item a list of the other two.
                    List<DownloadItem> reuseFiles = _downloaderItems.Where(f => f != null && f.MD5 == d.MD5 
                        && (f.RelativePath != d.RelativePath || f.Name != d.Name)).ToList();

                    if (reuseFiles.Count() > 0)
                        downloaderItemsReuseFiles.Add(d, reuseFiles);
                });

                return downloaderItemsReuseFiles;
            }
        }

        public int TotalFilesCount
        {
            get 
            {
                // This counts every listed item, duplicates included.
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

        #region Public

        #endregion

        #region Private

        void Initialize()
        {
            // The temp folder is the same for every instance. The zip is named by publication id
            // but the control list is not, so an older ControlList.xml is deleted first.
            string _tempPath = Path.Combine(Path.GetTempPath(), "lists");
            string _tempZipPath = Path.Combine(_tempPath, _publicationId + ".zip");
            string _tempFilePath = Path.Combine(_tempPath, CONTROLLIST);

            //Download list of files
            DownloadService netAccess = new DownloadService();
            netAccess.DownloadFile(_packageDownloadListUriAddress, _tempZipPath);

            if (File.Exists(_tempFilePath))
                File.Delete(_tempFilePath);

            //unzip file
            SymeZa.Zip.Descompactar(_tempZipPath, _tempPath);

            //Read list of files
            XElement lista = null;
            // Any exception while decrypting falls back to loading plain XML, and an exception
            // there propagates.
            try
            {
                Cryptographer cryptographer = new Cryptographer("CRYPTO_PHRASE_PLACEHOLDER"); 
                lista = XElement.Parse(cryptographer.ReadEncryptedFile(_tempFilePath));
            }
            catch
            {
                lista = XElement.Load(_tempFilePath);
            }

            if (lista == null)
                throw new Exception("Unable to read publication list");


            // The temp files are removed only after a successful read.
            File.Delete(_tempZipPath);
            File.Delete(_tempFilePath);

            List<DownloadItem> downloaderItems = new List<DownloadItem>();

            // File elements at any depth are collected. A missing attribute throws
            // NullReferenceException, and a non-numeric Lenght throws FormatException.
            foreach (XElement element in lista.Descendants())
            {
                if (element.Name == "File")
                {
                    // All items share the package's base and relative URLs, so only the MD5
                    // distinguishes their download addresses.
                    DownloadItem item = new DownloadItem()
                    {
                        BaseUrl = _publicationPackageItem.BaseUrl,
                        RelativeUrl = _publicationPackageItem.RelativeUrl,
                        MD5 = element.Attribute("MD5").Value,
                        Name = element.Attribute("Name").Value,
                        ZipName = element.Attribute("ZippedName").Value,
                        RelativePath = element.Attribute("RelativePath").Value,
                        Size = Int64.Parse(element.Attribute("Lenght").Value),
                    };

                    downloaderItems.Add(item);
                }
            }

            _downloaderItems = downloaderItems;
        }

        #endregion
    }
}
