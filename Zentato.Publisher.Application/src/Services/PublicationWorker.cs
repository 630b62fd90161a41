using System;
using System.ComponentModel;
using System.Threading;
using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.Model.Commom.Enums;
using Progress = Zentato.Publication.Entities.PublicationProgressInfo;
using Step = Zentato.Publication.Enums.ePublicationSteps;

namespace Zentato.Publisher.Application.Services
{
    /// <summary>
    /// What 004's steps run in: a BackgroundWorker that the cancellation token cancels, and whose
    /// progress reports reach the program's progress action in the publisher's own types.
    /// </summary>
    internal sealed class PublicationWorker
    {
        public BackgroundWorker Worker { get; } = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };

        public DoWorkEventArgs Event { get; } = new DoWorkEventArgs(null);

        public Progress ProgressInfo { get; } = new Progress();

        public PublicationWorker(CancellationToken cancellationToken, Func<Action<PublicationProgressInfo, ePublicationSteps>> reportProgressAction)
        {
            cancellationToken.Register(Worker.CancelAsync);
            Worker.ProgressChanged += (sender, e) =>
            {
                var info = new PublicationProgressInfo(ProgressInfo.TotalItems, ProgressInfo.CurrentItem);
                info.SetDescription(ProgressInfo.Description);
                info.SetSize(ProgressInfo.Size);
                info.SetPercentage(e.ProgressPercentage);
                reportProgressAction()?.Invoke(info, ToPublisherStep(ProgressInfo.Action));
            };
        }

        /// <summary>004's names of the steps that the program shows with their detail are the program's shorter ones.</summary>
        private static ePublicationSteps ToPublisherStep(Step step)
        {
            switch (step)
            {
                case Step.CheckingFiles:
                    return ePublicationSteps.Checking;
                case Step.CopyingFiles:
                    return ePublicationSteps.Copy;
                case Step.UploadingFiles:
                    return ePublicationSteps.Upload;
                case Step.ConnectingOnServices:
                    return ePublicationSteps.Services;
                default:
                    return (ePublicationSteps)Enum.Parse(typeof(ePublicationSteps), step.ToString());
            }
        }
    }
}
