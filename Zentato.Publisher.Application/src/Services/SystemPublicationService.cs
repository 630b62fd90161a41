using System.Threading;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Data.Abstractions.Repositories;
using Zentato.Publisher.Model.Commom.Entities;

namespace Zentato.Publisher.Application.Services
{
    /// <summary>
    /// A system: its files are prepared first (decrypted, those the validator refuses logged as
    /// invalid), then listed and copied as 004 does for systems, without the ignored directories
    /// of the integration file.
    /// </summary>
    internal sealed class SystemPublicationService : BasePublicationService
    {
        public SystemPublicationService(CancellationTokenSource cancellationTokenSource, PublisherConfig publisherConfig, IBackupService backupService, IStorageService storageService, IPublicationsRepository publicationsRepository)
            : base(cancellationTokenSource, publisherConfig, backupService, storageService, publicationsRepository)
        {
        }

        protected override void CreateControlList(string sourceFolder)
        {
            Service.PreparingFiles(sourceFolder);
            Service.CreateSystemControlList(sourceFolder, false);
        }

        protected override void TempCopy(string sourceFolder) =>
            Service.RunSystemTempCopy(Service.ComponentFilesList, sourceFolder, PublisherConfig.PublicationIni?.IgnoredDirectories, false, null);
    }
}
