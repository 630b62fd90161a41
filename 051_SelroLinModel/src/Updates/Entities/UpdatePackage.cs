/*
 * Builds a download plan for a component publication from a list of download items. The
 * constructor filters nulls into AllItems and derives the rest from it in order: items unique by
 * MD5, the file count, the publication id and a map from one item per shared MD5 to the others.
 * TotalSize needs a separate SetTotalSize call. The parameterless constructor leaves AllItems
 * null.
 */
using SelroLin.Model.Components.Entities;
using SelroLin.Model.Download.Entities;
using System.Collections.Generic;
using System.Linq;

namespace SelroLin.Model.Updates.Entities
{
    public class UpdatePackage
    {
        public IEnumerable<DownloadItem> AllItems { get; private set; }
        public IEnumerable<DownloadItem> ItemsToDownload { get; private set; }
        public Dictionary<DownloadItem, IEnumerable<DownloadItem>> DownloaderFilesToReuse { get; private set; }
        public int TotalFilesCount { get; private set; }
        public string TotalSize { get; private set; }
        public int ComponentPublicationId { get; private set; }

        public UpdatePackage(List<DownloadItem> allItems, ComponentFilesList componentFilesList)
        {
            // Must run first because every later step reads AllItems; the Where query is deferred,
            // so later edits to the passed list show through AllItems.
            SetAllItems(allItems);
            SetItemsToDownload();
            SetTotalFilesCount();
            // A null componentFilesList throws here, after the earlier steps have run.
            SetComponentPublicationId(componentFilesList.PublicationId);
            SetDownloaderItemsToReuse(allItems);
        }
        public UpdatePackage() { }

        private void SetAllItems(List<DownloadItem> downloaderItems)
        {
            this.AllItems = downloaderItems.Where(i => i != null);
        }
        private void SetItemsToDownload()
        {
            // Keeps the first item of each MD5 group in list order, so three items sharing one MD5
            // give one download.
            ItemsToDownload = AllItems.GroupBy(i => i.MD5).Select(g => g.First());
        }
        private void SetTotalFilesCount()
        {
            // Counts every non-null item, duplicates included.
            TotalFilesCount = AllItems.Count();
        }
        public void SetTotalSize()
        {
            if (AllItems is null)
            {
                TotalSize = "0 KB";
            }
            else
            {
                var size = AllItems.Select(i => i.Size).Aggregate(0L, (i, j) => i + j);
                // Uses integer division throughout: 500000 bytes gives 488 KB, 1500000 gives 1 MB,
                // and anything under 1024 bytes gives 0 KB.
                if ((size / 1048576) < 1)
                {
                    size /= 1024;
                    TotalSize = size.ToString() + " KB";
                }
                else
                {
                    size /= 1048576;
                    TotalSize = size.ToString() + " MB";
                }
            }
        }
        private void SetComponentPublicationId(int publicationId)
        {
            ComponentPublicationId = publicationId;
        }
        public void SetDownloaderItemsToReuse(List<DownloadItem> downloadItems)
        {
            Dictionary<DownloadItem, IEnumerable<DownloadItem>> downloaderItemsToReuse = new Dictionary<DownloadItem, IEnumerable<DownloadItem>>();

            // Takes the first item of each MD5 that appears more than once.
            foreach (var downloaderItemToReuse in AllItems.GroupBy(i => i.MD5).Where(g => g.Count() > 1).Select(g => g.First()).ToList())
            {
                if (downloaderItemToReuse != null && downloaderItemToReuse.File != null)
                {
                    // Other items with the same MD5 but a different path or name. For example,
                    // bin/a.dll and lib/a.dll with equal MD5 map the bin item to a list holding
                    // the lib item. Exact repeats of the key's path and name are excluded, so a
                    // group of identical entries adds nothing.
                    List<DownloadItem> reusableItems = AllItems.Where(f => f != null &&
                                                                           f.MD5 == downloaderItemToReuse.MD5 &&
                                                                          (f.RelativePath != downloaderItemToReuse.RelativePath || f.Name != downloaderItemToReuse.Name))
                                                               .ToList();

                    if (reusableItems.Count() > 0)
                        downloaderItemsToReuse.Add(downloaderItemToReuse, reusableItems);
                }
            }

            DownloaderFilesToReuse = downloaderItemsToReuse;
        }
    }
}
