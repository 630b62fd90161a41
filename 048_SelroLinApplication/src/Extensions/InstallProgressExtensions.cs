/*
 * Advances an install progress record by one item and recomputes its percentage, returning the
 * same instance so calls can chain.
 */
using SelroLin.Model.Progress;

namespace SelroLin.Application.Extensions;

internal static class InstallProgressExtensions
{
    public static InstallProgressInfo Progress(this InstallProgressInfo installProgressInfo)
    {
        if (installProgressInfo is null)
        {
            throw new ArgumentNullException();
        }

        installProgressInfo.SetCurrentItem(installProgressInfo.CurrentItem + 1);
        // Integer percent, so item 3 of 8 gives 37; at or past the total it stays 100, which also
        // covers a zero total.
        installProgressInfo.SetPercentage(installProgressInfo.CurrentItem < installProgressInfo.TotalItems ? 100 * installProgressInfo.CurrentItem / installProgressInfo.TotalItems : 100);
        installProgressInfo.SetDescription(installProgressInfo.Description);

        return installProgressInfo;
    }
}
