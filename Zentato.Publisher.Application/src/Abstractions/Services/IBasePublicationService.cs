using System;
using System.Threading.Tasks;
using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.Model.Commom.Enums;

namespace Zentato.Publisher.Application.Abstractions.Services
{
    /// <summary>
    /// The steps of one publication, in the order PublicationProcessCommand runs them; a continued
    /// publication starts at PreUploadAsync from the control lists left in the temp folder.
    /// </summary>
    public interface IBasePublicationService
    {
        void SetReportProgressAction(Action<ePublicationSteps> reportProgressAction);

        void SetReportProgressActionAsync(Action<PublicationProgressInfo, ePublicationSteps> reportProgressAction);

        void SetViewModelValuesAction(Action<int, int> viewModelValuesAction);

        Task PreCopyAsync(string sourceFolder);

        void Copy(string sourceFolder);

        Task CleanOldPublicationAsync();

        Task PreUploadAsync();

        Task UploadAsync();

        Task CreatePublicationAsync();

        Task SetFinishedPublicationAsync();

        Task FinishAsync();

        void DeleteAllControlLists();

        Task BackupFilesAsync();

        void CleanTempFolder();
    }
}
