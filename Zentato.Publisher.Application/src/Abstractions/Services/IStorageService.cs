using System;
using System.Threading.Tasks;
using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.Model.Commom.Enums;

namespace Zentato.Publisher.Application.Abstractions.Services
{
    public interface IStorageService
    {
        void SetReportProgressAction(Action<ePublicationSteps> reportProgressAction);

        void SetReportProgressActionAsync(Action<PublicationProgressInfo, ePublicationSteps> reportProgressAction);

        /// <summary>Tells the backend that the delta of the request was applied.</summary>
        Task FinishDeltaAsync(string requestId, string serialNumber, int componentId);

        /// <summary>Tells the backend that the delta of the request will not be applied.</summary>
        Task CancelDeltaAsync(string requestId, string serialNumber, int componentId);
    }
}
