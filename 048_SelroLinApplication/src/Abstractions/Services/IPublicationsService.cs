using SelroLin.Model.Commom.Entities;
using SelroLin.Model.Components.Entities;
using SelroLin.Model.Progress;
using SelroLin.Model.Publications.Entities;
using SelroLin.Model.Updates.Entities;

namespace SelroLin.Application.Abstractions.Services
{
    /// <summary>
    /// Finds, downloads and finalizes the publications to update (PublicationsService).
    /// </summary>
    public interface IPublicationsService
    {
        void SetReportProgressAction(Action<UpdaterListProgressInfo> action);
        void SetReportProgressActionAsync(Action<UpdaterListProgressInfo> action);
        Task PostUpdatesAsync();
        Task FinalizeAsync(List<UpdatePackage> updatePackage, List<ComponentFilesList> componentFilesList);
        Task<string> GetComponentTypeAsync(int componentId);
        Task GetPackageDownloadUpdateAsync();
        Task<List<PublicationPackageItem>> GetPublicationPackageItemsAsync(string serialNumber);
        void RemoveIncorrectComponentsList(List<PublicationPackageItem> publicationPackageItems);
        int SetCurrentProgramPublicationId(List<PublicationPackageItem> publicationPackageItems);
        List<PublicationPackageItem> GetPublicationsPackagesByProgramId(List<PublicationPackageItem> publicationPackageItems, int programPublicationId);
        bool HasUpdateList();
        List<PublicationPackageItem> GetCompatibilities(PublicationPackageItem publicationPackageItem);
        List<ComponentControl> LoadComponentsControl();
        List<PublicationPackageItem> GetProgramPublicationsPackageItems(List<PublicationPackageItem> publicationsPackageItems);
        void RemoveIncompatiblePublications(PublicationPackageItem programPublication, List<PublicationPackageItem> publicationPackageItems);
        List<PublicationPackageItem> GetCompatiblesPublications(List<PublicationPackageItem> publicationPackageItems, PublicationPackageItem programPublication);
        Task<List<ComponentFilesList>> GetComponentFilesListAsync(List<PublicationPackageItem> publicationPackageItems);
        Task CreateUpdaterListAsync(List<ComponentFilesList> componentFilesList);
        Task<List<UpdateComponentFile>> GetUpdaterComponentFilesAsync(ComponentFilesList componentFilesList, string installedProductPath, string updaterControlPath);
        List<PublicationPackageItem> RemoveInstalledPublications(List<PublicationPackageItem> publicationPackageItems);
        Task<List<PublicationPackageItem>> RemoveUpdatedPublicationsAsync(List<PublicationPackageItem> publicationPackageItems, List<ComponentFilesList> componentFilesLists);
        UpdatePackage InitializePackageDownloadUpdateAsync(ComponentFilesList componentFilesList, UpdateFilesList currentControlFiles, PublicationPackageItem publicationPackageItem);
        Task<bool> HasNewUpdateAsync();
        List<PublicationPackageItem> RemoveUpdatedPublicationsAsync(List<PublicationPackageItem> publicationPackageItems);
        Task<List<PublicationPackageItem>> GetPublicationsPackageAsync();
    }
}
