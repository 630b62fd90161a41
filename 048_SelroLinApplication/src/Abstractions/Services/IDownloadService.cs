using SelroLin.Model.Components.Entities;
using SelroLin.Model.Download.Entities;
using SelroLin.Model.Progress;
using SelroLin.Model.Publications.Entities;
using SelroLin.Model.Server.Entities;
using SelroLin.Model.Updates.Entities;

namespace SelroLin.Application.Abstractions.Services
{
    /// <summary>
    /// Downloads the control lists and files of the publications from blob storage (DownloadService).
    /// </summary>
    public interface IDownloadService
    {
        void SetReportProgressAction(Action<UpdaterListProgressInfo> action);
        void SetReportProgressActionAsync(Action<UpdaterListProgressInfo> action);
        Task<ComponentFilesList> DownloadControlListsAsync(PublicationPackageItem publicationPackageItem, List<Server> servers, string publicationsContainerSasToken);
        void ReuseFiles(Dictionary<DownloadItem, IEnumerable<DownloadItem>> downloaderItemsToReuse, string destinationPath);
        Task DownloadBootstrapAsync(UpdatePackage updatePackage, List<Server> publicationServer, int totalFiles, CancellationTokenSource cancellationTokenSource);
        void CancelDownloadProcess();
        Task DownloadAsync(List<DownloadItem> downloaderItems, string destinationPath, Server server = null);
        Task<List<Server>> GetPublicationServersAsync(int publicationId);
    }
}
