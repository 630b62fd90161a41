using System;
using System.Threading.Tasks;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Data.Abstractions.Managers;
using Zentato.Publisher.Data.Abstractions.Repositories;
using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.Model.Commom.Enums;

namespace Zentato.Publisher.Application.Services
{
    /// <summary>The messages of the publication requests' queue, through a signature of the service.</summary>
    internal sealed class StorageService : IStorageService
    {
        private const string DeltaQueue = "publicationdeltas";
        private readonly IAzureManager _azureManager;
        private readonly ISasRepository _sasRepository;
        private Action<ePublicationSteps> _reportProgressAction;
        private Action<PublicationProgressInfo, ePublicationSteps> _reportProgressActionAsync;

        public StorageService(IAzureManager azureManager, ISasRepository sasRepository)
        {
            _azureManager = azureManager;
            _sasRepository = sasRepository;
        }

        public void SetReportProgressAction(Action<ePublicationSteps> reportProgressAction) => _reportProgressAction = reportProgressAction;

        public void SetReportProgressActionAsync(Action<PublicationProgressInfo, ePublicationSteps> reportProgressAction) => _reportProgressActionAsync = reportProgressAction;

        public async Task FinishDeltaAsync(string requestId, string serialNumber, int componentId)
        {
            _reportProgressAction?.Invoke(ePublicationSteps.Services);
            var sas = await _sasRepository.GetAddQueueTokenAsync(DeltaQueue, serialNumber, componentId);
            await _azureManager.FinishDeltaAsync(requestId, serialNumber, componentId, sas);
        }

        public async Task CancelDeltaAsync(string requestId, string serialNumber, int componentId)
        {
            _reportProgressAction?.Invoke(ePublicationSteps.Services);
            var sas = await _sasRepository.GetAddQueueTokenAsync(DeltaQueue, serialNumber, componentId);
            await _azureManager.CancelDeltaAsync(sas, requestId);
        }
    }
}
