/*
 * Advances an updater list progress record, either by one item or by one downloaded file,
 * recomputing percentages and returning the same instance for chaining. The file overload also
 * counts the file, shows its name and size, and keeps a second, overall percentage driven by
 * separate file counters.
 */
using SelroLin.Model.Progress;

namespace SelroLin.Application.Extensions;

internal static class UpdaterListProgressExtensions
{
    public static UpdaterListProgressInfo Progress(this UpdaterListProgressInfo updaterListProgressInfo)
    {
        if (updaterListProgressInfo is null)
        {
            throw new ArgumentNullException();
        }

        updaterListProgressInfo.SetCurrentItem(updaterListProgressInfo.CurrentItem + 1);
        // Item percent by integer division, so item 2 of 5 gives 40; at or past the total,
        // including a zero total, it is 100.
        updaterListProgressInfo.SetPercentage(updaterListProgressInfo.CurrentItem < updaterListProgressInfo.TotalItems ? 100 * updaterListProgressInfo.CurrentItem / updaterListProgressInfo.TotalItems : 100);

        return updaterListProgressInfo;
    }

    public static UpdaterListProgressInfo Progress(this UpdaterListProgressInfo updaterListProgressInfo, Model.Download.Entities.DownloadItem downloadItem)
    {
        if (updaterListProgressInfo is null || downloadItem is null)
        {
            throw new ArgumentNullException();
        }

        updaterListProgressInfo.SetCurrentItem(updaterListProgressInfo.CurrentItem + 1);
        updaterListProgressInfo.SetCurrentFile(updaterListProgressInfo.CurrentFile + 1);
        updaterListProgressInfo.SetDescription(downloadItem.Name);
        updaterListProgressInfo.SetSize(downloadItem.Size);

        updaterListProgressInfo.SetPercentage(updaterListProgressInfo.CurrentItem < updaterListProgressInfo.TotalItems ? 100 * updaterListProgressInfo.CurrentItem / updaterListProgressInfo.TotalItems : 100);

        // Uses the file counters, not the item counters, so with file 9 of 12 this gives 75 while
        // the item percent may already read 100.
        updaterListProgressInfo.SetTotalPercentage(updaterListProgressInfo.CurrentFile < updaterListProgressInfo.TotalFiles ? 100 * updaterListProgressInfo.CurrentFile / updaterListProgressInfo.TotalFiles : 100);

        return updaterListProgressInfo;
    }
}
