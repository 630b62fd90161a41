/*
 * Builds the list of files to fetch for one publication package and exposes views over it for
 * downloading, reuse and reporting. The constructor picks one of two Initialize paths. With no
 * local control files, every publication file flagged for update becomes a DownloadItem. Otherwise
 * files are matched by relative path against the local list and kept when their MD5 is missing or
 * changed, and flagged files with no local match are added by a parallel loop. The properties read
 * the resulting list on each access, grouping by MD5 so identical content is fetched once and
 * copied to its other paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Collections.Concurrent;
using System.IO;
using System.Threading.Tasks;
using Zentato.Publication.Entities;
using Zentato.Publication.Entities.Download;
using Zentato.Entities;
using SelroLin.Components.Entities;
using SelroLin.Components.Enums;
using SelroLin.Components.Extensions;

namespace SelroLin.Components
{
    public class PackageDownloadUpdate
    {
        #region Fields

        /// <summary>
        /// Built once by an Initialize overload during construction; every property reads it
        /// afresh, and it may hold entries that share an MD5 at different paths.
        /// </summary>
        private List<DownloadItem> _downloaderItems;
        private PublicationPackageItem _publicationPackageItem;
        private int _publicationId;
        private ComponentFilesList _publicationFilesList;
        /// <summary>
        /// May be null; progress is then not reported during the comparison.
        /// </summary>
        private BackgroundWorker _worker;
        #endregion

        #region Ctor

        public PackageDownloadUpdate(ComponentFilesList componentFilesList, UpdateFilesList currentControlFiles, PublicationPackageItem publicationPackageItem, BackgroundWorker worker)
        {
            // Only these two are checked; currentControlFiles is dereferenced below, so it must
            // also be non-null, while worker may be null.
            if (componentFilesList == null || publicationPackageItem == null)
                throw new ArgumentNullException("The parameters must be not null");

            _worker = worker;
            _publicationFilesList = componentFilesList;
            _publicationPackageItem = publicationPackageItem;
            _publicationId = componentFilesList.PublicationId;

            // A control list with a null or empty file collection counts as a first install and
            // takes the full-list path.
            if (currentControlFiles.ComponentFiles != null && currentControlFiles.ComponentFiles.Count > 0)
                Initialize(currentControlFiles);
            else
                Initialize();
        }

        #endregion

        #region Public Properties

        public IEnumerable<DownloadItem> AllItems
        {
            get
            {
                return _downloaderItems.Where(i => i != null).Select(i => i);
            }
        }

        /// <summary>
        /// Apenas os arquivos que seram baixados
        /// </summary>
        public IEnumerable<DownloadItem> ItemsToDownload
        {
            get
            {
                if (_downloaderItems == null)
                    throw new ArgumentNullException("The value must be not null");

                // GroupBy keeps first-appearance order, so for items A (MD5 X), B (MD5 X) and C
                // (MD5 Y) this yields A and C.
                return _downloaderItems
                        .Where(i => i != null)
                        .GroupBy(i => i.MD5)
                        .Select(g => g.First());
            }
        }

        /// <summary>
        /// Arquivos que serão necessários somente reusar pois outros arquivos com a mesma MD5 ja estarão sendo baixados.
        /// </summary>
        public Dictionary<DownloadItem, IEnumerable<DownloadItem>> DownloaderFilesToReuse
        {
            get
            {
                if (_downloaderItems == null)
                    throw new ArgumentNullException("The value must be not null");

                Dictionary<DownloadItem, IEnumerable<DownloadItem>> downloaderItemsReuseFiles = new Dictionary<DownloadItem, IEnumerable<DownloadItem>>();

                // Only MD5s seen more than once qualify. In a list without null entries, each key
                // is the same first item that ItemsToDownload returns for that MD5. Its value
                // holds every other item with that MD5 at a different path or name, so equal files
                // in bin and lib map bin's item to a list holding lib's item.
                _downloaderItems
                   .GroupBy(i => i.MD5)
                   .Where(g => g.Count() > 1)
                   .Select(g => g.First()).ToList()
                   .ForEach(d =>
                   {
                       if (d != null && d.File != null)
                       {
                           List<DownloadItem> lstToReuse =
                                (from f in _downloaderItems
                                 where f != null &&
                                       f.MD5 == d.MD5 &&
                                       (f.RelativePath != d.RelativePath || f.Name != d.Name)
                                 select f).ToList();

                           // Same-MD5 items with identical path and name, the key included, are
                           // excluded, so a group made only of such copies adds no entry.
                           if (lstToReuse.Count() > 0)
                               downloaderItemsReuseFiles.Add(d, lstToReuse);
                       }
                   });

                return downloaderItemsReuseFiles;
            }
        }

        public int TotalFilesCount
        {
            get
            {
                // Counts every non-null item, MD5 duplicates included, so it can exceed the number
                // of ItemsToDownload.
                return _downloaderItems.Where(i => i != null).Count();
            }
        }

        public string TotalSize
        {
            get
            {
                // Aggregate starts from zero, so an empty list gives a size of zero.
                long result = _downloaderItems.Where(i => i != null)
                                              .Select(i => i.Size)
                                              .Aggregate(0L, (i, j) => i + j);

                // Integer division truncates: 524,288 bytes gives 512 Kb, 1,000 bytes gives 0 Kb,
                // and 1,572,864 bytes reaches one MiB and gives 1 Mb. The sum includes MD5
                // duplicates.
                if ((result / (1024 * 1024)) < 1)
                {
                    result = result / 1024;
                    return result.ToString() + " Kb";
                }

                result = result / (1024 * 1024);

                return result.ToString() + " Mb";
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

        #region Private Methods

        private void Initialize()
        {
            // Every publication file flagged for update is listed; long.Parse throws on a length
            // string that is not an integer.
            _downloaderItems = (from c in _publicationFilesList.ComponentFiles
                                where c.FileIsToUpdate
                                select new DownloadItem()

                                {
                                    BaseUrl = _publicationPackageItem.BaseUrl,
                                    RelativeUrl = _publicationPackageItem.RelativeUrl,
                                    MD5 = c.MD5,
                                    Name = c.ZippedName,
                                    RelativePath = c.RelativePath,
                                    Size = long.Parse(c.Lenght)
                                }
           ).ToList();
        }

        /// <summary>
        /// Static, so the lock is shared by every instance; it guards the non-thread-safe list
        /// filled inside Parallel.ForEach.
        /// </summary>
        private static object _thisLock = new object();

        private void Initialize(UpdateFilesList currentControlFiles)
        {
            _downloaderItems = new List<DownloadItem>();
            // Counts all publication files, not only flagged ones, because the loop below walks
            // indices over the full list.
            int total = _publicationFilesList.ComponentFiles.Count;
            UpdateProgressInfo progressInfo = new UpdateProgressInfo { Action = eUpdateSteps.ComparingFiles, CurrentItem = 0, TotalItems = total };

            List<ComponentFile> ComponentFiles = (from f in _publicationFilesList.ComponentFiles.AsParallel()
                                                  where f.FileIsToUpdate
                                                  select f).ToList();

            // Matches RelativePath combined with Name (not ZippedName) through Path.Combine, which
            // uses the platform separator. The result marks files that exist locally; these are
            // handled by the MD5 check below rather than by the new-file loop.
            List<ComponentFile> inBothFiles = (from i in currentControlFiles.ComponentFiles.AsParallel()
                                               join d in ComponentFiles.AsParallel()
                                               on i.RelativeFilePath equals Path.Combine(d.RelativePath, d.Name)
                                                select d).ToList();

            // Matched files are downloaded only when the local MD5 is empty or differs from the
            // publication MD5.
            List<DownloadItem> downloaderItemFiles = (
                    from i in currentControlFiles.ComponentFiles
                    join d in ComponentFiles.AsParallel()
                    on i.RelativeFilePath equals Path.Combine(d.RelativePath, d.Name)
                    where (
                        string.IsNullOrEmpty(i.MD5) || !i.MD5.Equals(d.MD5)) && d.FileIsToUpdate
                    select new DownloadItem
                    {
                        BaseUrl = _publicationPackageItem.BaseUrl,
                        RelativeUrl = _publicationPackageItem.RelativeUrl,
                        MD5 = d.MD5,
                        Name = d.ZippedName,
                        RelativePath = d.RelativePath,
                        Size = long.Parse(d.Lenght)
                    }).ToList();

            List<DownloadItem> newDownloaderItemFiles = new List<DownloadItem>();

            // Splits [0, total) into ranges of total / ProcessorCount + 1. With 10 files on 4
            // processors the size is 3, giving [0,3), [3,6), [6,9) and [9,10). The +1 keeps the
            // size positive when total is below the processor count; a total of zero makes
            // Partitioner.Create throw ArgumentOutOfRangeException.
            OrderablePartitioner<Tuple<int, int>> rangePartitioner = Partitioner.Create(0, total, total / Environment.ProcessorCount + 1);

            var parallelOptions = new ParallelOptions();

            // Uses 80% of the processors with integer division (2 gives 1, 4 gives 3, 8 gives 6);
            // a single processor would give 0, which ParallelOptions rejects, hence the explicit
            // 1.
            if (Environment.ProcessorCount > 1)
                parallelOptions.MaxDegreeOfParallelism = (80 * Environment.ProcessorCount) / 100;
            else
                parallelOptions.MaxDegreeOfParallelism = 1;

            Parallel.ForEach(rangePartitioner, parallelOptions, (partition, loopState) =>
            {
                for (int indice = partition.Item1; indice < partition.Item2; indice++)
                {
                    if (_worker != null)
                        _worker.ReportProgress(progressInfo);

                    // Files matched by path were handled above; the remaining flagged files are
                    // new locally and are always downloaded. Contains scans inBothFiles once per
                    // index.
                    if (!inBothFiles.Contains(_publicationFilesList.ComponentFiles[indice]))
                        if (_publicationFilesList.ComponentFiles[indice].FileIsToUpdate)
                        {
                            DownloadItem item = new DownloadItem()
                            {
                                BaseUrl = _publicationPackageItem.BaseUrl,
                                RelativeUrl = _publicationPackageItem.RelativeUrl,
                                MD5 = _publicationFilesList.ComponentFiles[indice].MD5,
                                Name = _publicationFilesList.ComponentFiles[indice].ZippedName,
                                RelativePath = _publicationFilesList.ComponentFiles[indice].RelativePath,
                                Size = long.Parse(_publicationFilesList.ComponentFiles[indice].Lenght)
                            };

                            // Items are added in whatever order the parallel ranges run, so their
                            // order is not fixed between runs.
                            lock (_thisLock)
                            {
                                newDownloaderItemFiles.Add(item);
                            }
                        }
                }
            }
            );

            // New files come first, then changed ones; Union drops entries that are equal under
            // DownloadItem's equality.
            _downloaderItems = newDownloaderItemFiles.Union(downloaderItemFiles).ToList();
        }

        #endregion
    }

}
