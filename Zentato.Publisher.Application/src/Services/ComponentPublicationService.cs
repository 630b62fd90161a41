using System.Threading;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Data.Abstractions.Repositories;
using Zentato.Publisher.Model.Commom.Entities;

namespace Zentato.Publisher.Application.Services
{
    /// <summary>A program, library, plugin, catalog or tool: its folder's files as they stand.</summary>
    internal sealed class ComponentPublicationService : BasePublicationService
    {
        public ComponentPublicationService(CancellationTokenSource cancellationTokenSource, PublisherConfig publisherConfig, IBackupService backupService, IStorageService storageService, IPublicationsRepository publicationsRepository)
            : base(cancellationTokenSource, publisherConfig, backupService, storageService, publicationsRepository)
        {
        }

        protected override void CreateControlList(string sourceFolder) => Service.CreateControlList(sourceFolder);

        protected override void TempCopy(string sourceFolder) => Service.RunTempCopy(Service.ComponentFilesList, sourceFolder);
    }
}
