using SelroLin.Model.Commom.Entities;
using SelroLin.Model.Download.Entities;
using SelroLin.Model.Progress;

namespace SelroLin.Application.Abstractions.Services
{
    /// <summary>
    /// Files and folders of the update (IOService).
    /// </summary>
    public interface IIOService
    {
        void SetReportInstallationProgressAction(Action<InstallProgressInfo> action);
        T Load<T>(string fileName);
        void Save<T>(T obj, string fileName);
        bool HasDownloadedUpdate(UpdateConfig updateConfig);
        void DeleteIncorrectUpdateLists(string updateControlListsPath);
        void RemoveExistingDownloaderItemsOnDestination(List<DownloadItem> downloaderItems, string destination, CancellationTokenSource cancellationTokenSource);
        void CleanTempFolder(string tempPath);
        bool CopyAllFiles(List<InstallationParameter> installationParameters, CancellationTokenSource cancellationTokenSource);
        void CleanFolder(string folder);
        void CreateUpdateFlag(bool hasMaterialsFile);
        void DeleteDirectory(string directory);
        string ReadFile(string filePath);
        void ExtractAllFiles(string sourceFolder, string destFolder);
    }
}
