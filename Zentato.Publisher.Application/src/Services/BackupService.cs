using System;
using System.Threading;
using System.Threading.Tasks;
using Zentato.Publication.Process;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.Model.Commom.Enums;

namespace Zentato.Publisher.Application.Services
{
    internal sealed class BackupService : IBackupService
    {
        private Action<PublicationProgressInfo, ePublicationSteps> _reportProgressAction;

        public void SetReportProgressAction(Action<PublicationProgressInfo, ePublicationSteps> reportProgressAction) => _reportProgressAction = reportProgressAction;

        /// <summary>004's backup copy of a folder.</summary>
        public Task BackupFilesAsync(string sourceFolder, string destinationFolder) => Task.Run(() =>
        {
            var work = new PublicationWorker(CancellationToken.None, () => _reportProgressAction);
            work.ProgressInfo.Action = Zentato.Publication.Enums.ePublicationSteps.SavingCopy;
            new CopyProcess(work.Worker, work.Event, work.ProgressInfo).BackupCopyFilesAsync(sourceFolder, destinationFolder);
        });
    }
}
