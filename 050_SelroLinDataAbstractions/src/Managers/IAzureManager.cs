/*
 * Declares an asynchronous download of a remote resource to a local destination, bounded by a time
 * budget and cancellation.
 */
using System.Threading.Tasks;
using System.Threading;

namespace SelroLin.Data.Abstractions.Managers
{
    public interface IAzureManager
    {
        Task DownloadFileAsync(int timeoutBudget, string resourceUri, string destination, CancellationToken cancellationToken);
    }
}
