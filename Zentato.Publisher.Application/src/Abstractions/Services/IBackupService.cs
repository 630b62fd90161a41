using System;
using System.Threading.Tasks;
using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.Model.Commom.Enums;

namespace Zentato.Publisher.Application.Abstractions.Services
{
    public interface IBackupService
    {
        void SetReportProgressAction(Action<PublicationProgressInfo, ePublicationSteps> reportProgressAction);

        /// <summary>Copies the published files to the save-copy folder.</summary>
        Task BackupFilesAsync(string sourceFolder, string destinationFolder);
    }
}
