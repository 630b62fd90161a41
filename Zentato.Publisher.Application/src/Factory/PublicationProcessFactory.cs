using System.Threading;
using Zentato.Publisher.Application.Abstractions.Factory;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Application.Services;
using Zentato.Publisher.Data.Abstractions.Repositories;
using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.Model.Components.Enums;

namespace Zentato.Publisher.Application.Factory
{
    internal sealed class PublicationProcessFactory : IPublicationProcessFactory
    {
        private readonly PublisherConfig _publisherConfig;
        private readonly IBackupService _backupService;
        private readonly IStorageService _storageService;
        private readonly IPublicationsRepository _publicationsRepository;

        public PublicationProcessFactory(PublisherConfig publisherConfig, IBackupService backupService, IStorageService storageService, IPublicationsRepository publicationsRepository)
        {
            _publisherConfig = publisherConfig;
            _backupService = backupService;
            _storageService = storageService;
            _publicationsRepository = publicationsRepository;
        }

        public IBasePublicationService Fabricate(CancellationTokenSource cts, eComponentType componentType)
        {
            switch (componentType)
            {
                case eComponentType.System:
                case eComponentType.SystemCore:
                    return new SystemPublicationService(cts, _publisherConfig, _backupService, _storageService, _publicationsRepository);
                default:
                    return new ComponentPublicationService(cts, _publisherConfig, _backupService, _storageService, _publicationsRepository);
            }
        }
    }
}
