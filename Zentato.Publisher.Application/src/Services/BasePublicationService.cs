using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Symeza.DataAccess.Infrastructure;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Data.Abstractions.Repositories;
using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.Model.Commom.Enums;
using ComponentFilesList = Zentato.Publication.Entities.ComponentFilesList;
using PublicationService = Zentato.Publication.Services.Upload.PublicationService;

namespace Zentato.Publisher.Application.Services
{
    /// <summary>
    /// One publication of the configured component through 004's PublicationService (control list,
    /// temp copy, request id, delta, upload, zipped control list, clean temp); what 004 lacks
    /// (the publication record, its server and logs, the delta status, the backup) is done here.
    /// The component types differ in how the control list and the temp copy are made.
    /// </summary>
    internal abstract class BasePublicationService : IBasePublicationService
    {
        private const string PublicationsListContainer = "publicationslist";
        private const string ContentControlList = "ContentControlList.xml";
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly PublisherConfig _publisherConfig;
        private readonly IBackupService _backupService;
        private readonly IStorageService _storageService;
        private readonly IPublicationsRepository _publicationsRepository;
        private Action<ePublicationSteps> _reportProgressAction;
        private Action<PublicationProgressInfo, ePublicationSteps> _reportProgressActionAsync;
        private Action<int, int> _viewModelValuesAction;
        private Model.Publications.Entities.Publication _publication;
        private string _requestId;

        protected PublicationService Service { get; private set; }

        protected PublisherConfig PublisherConfig => _publisherConfig;

        private string SerialNumber => _publisherConfig.PublicationIni?.SerialNumber;

        private string TempFolder => Path.Combine(PublicationService.BASETEMPFOLDER, _publisherConfig.Component.Name);

        protected BasePublicationService(CancellationTokenSource cancellationTokenSource, PublisherConfig publisherConfig, IBackupService backupService, IStorageService storageService, IPublicationsRepository publicationsRepository)
        {
            _cancellationTokenSource = cancellationTokenSource;
            _publisherConfig = publisherConfig;
            _backupService = backupService;
            _storageService = storageService;
            _publicationsRepository = publicationsRepository;
        }

        /// <summary>The control list of the source folder, files the component may not publish left out.</summary>
        protected abstract void CreateControlList(string sourceFolder);

        /// <summary>The zipped copy of the listed files in the temp folder.</summary>
        protected abstract void TempCopy(string sourceFolder);

        public void SetReportProgressAction(Action<ePublicationSteps> reportProgressAction) => _reportProgressAction = reportProgressAction;

        public void SetReportProgressActionAsync(Action<PublicationProgressInfo, ePublicationSteps> reportProgressAction) => _reportProgressActionAsync = reportProgressAction;

        public void SetViewModelValuesAction(Action<int, int> viewModelValuesAction) => _viewModelValuesAction = viewModelValuesAction;

        public Task PreCopyAsync(string sourceFolder) => Task.Run(() =>
        {
            Start(new ComponentFilesList
            {
                Name = _publisherConfig.Component.Name,
                ComponentID = _publisherConfig.Component.ComponentId,
                ComponentType = _publisherConfig.Component.ComponentType?.Name,
                SourceFolder = sourceFolder
            });
            CreateControlList(sourceFolder);
        });

        /// <summary>Leaves the control list with its request id in the temp folder, so that the publication can be continued.</summary>
        public void Copy(string sourceFolder)
        {
            TempCopy(sourceFolder);
            if (_cancellationTokenSource.IsCancellationRequested)
            {
                return;
            }

            _viewModelValuesAction?.Invoke(Service.ComponentFilesList.ComponentFiles.Count, Service.ComponentFilesList.ComponentFiles.Count);
            Service.InsertRequestId();
            Service.ComponentFilesList.SaveControlList(PublicationService.BASETEMPFOLDER, PublicationService.CONTROLLIST);
        }

        /// <summary>After a cancel: the request is cancelled at the backend and the temp folder goes.</summary>
        public async Task CleanOldPublicationAsync()
        {
            var requestId = Service?.ComponentFilesList.RequestId;
            if (!string.IsNullOrEmpty(requestId))
            {
                await _storageService.CancelDeltaAsync(requestId, SerialNumber, Service.ComponentFilesList.ComponentID);
            }

            CleanTempFolder();
        }

        /// <summary>The files the backend lacks (the delta, or the one kept under the request id); a continued publication first reads its control list.</summary>
        public Task PreUploadAsync() => Task.Run(() =>
        {
            if (Service == null)
            {
                Start(new ComponentFilesList { Name = _publisherConfig.Component.Name });
                Service.LoadControlList();
            }

            _requestId = Service.ComponentFilesList.RequestId;
            Service.RequestFilesToUpload();
        });

        public Task UploadAsync() => Task.Run(() =>
        {
            var filesToUpload = XmlObjectSerializer<ComponentFilesList>.Load(Path.Combine(TempFolder, _requestId));
            _viewModelValuesAction?.Invoke(filesToUpload.ComponentFiles.Count, 0);
            Service.RunUpload(filesToUpload);
        });

        /// <summary>The publication record, then the control list under its id in the publications' list.</summary>
        public async Task CreatePublicationAsync()
        {
            _reportProgressAction?.Invoke(ePublicationSteps.Finalizing);
            var list = Service.ComponentFilesList;
            var length = list.ComponentFiles.Sum(f => long.Parse(f.Lenght));
            _publication = new Model.Publications.Entities.Publication(false, list.ComponentID, _publisherConfig.Component.FriendlyName, length.ToString(), list.ComponentFiles.Count > 0 ? "files" : null,
                null, _publisherConfig.ComponentVersion, null);
            _publication.SetContentPublicationKey(_publisherConfig.PublicationIni?.PublicationContentKey);

            list.PublicationId = await _publicationsRepository.PostPublicationAsync(SerialNumber, list.ComponentID, _publication);
            Service.UploadControlList(list, PublicationsListContainer);
        }

        public async Task SetFinishedPublicationAsync()
        {
            var list = Service.ComponentFilesList;
            _publication.SetPublicationFinished(true);
            await _publicationsRepository.PutPublicationAsync(SerialNumber, list.ComponentID, list.PublicationId, _publication);
            await _publicationsRepository.PostPublicationServerAsync(list.PublicationId, SerialNumber, list.ComponentID);
        }

        /// <summary>The delta is marked applied and the publication's logs are sent.</summary>
        public async Task FinishAsync()
        {
            var list = Service.ComponentFilesList;
            await _storageService.FinishDeltaAsync(_requestId, SerialNumber, list.ComponentID);

            var uploaded = Service.PublisherLogHelper.Logs.LastOrDefault(l => l.LogType == SelroLin.Components.Enums.eLogDataType.FilesSent)?.Value ?? "0";
            var logs = new List<PublicationLog>
            {
                new PublicationLog(nameof(ePublicationLogTypes.UploadedFiles), uploaded, DateTime.Now),
                new PublicationLog(nameof(ePublicationLogTypes.PublicationFinished), _publisherConfig.Component.Name, DateTime.Now)
            };
            logs.ForEach(l => l.SetPublicationId(list.PublicationId));
            await _publicationsRepository.PostPublicationLogsAsync(logs);
        }

        public void DeleteAllControlLists()
        {
            foreach (var controlList in new[] { PublicationService.CONTROLLIST, ContentControlList, _requestId })
            {
                File.Delete(Path.Combine(TempFolder, controlList));
            }
        }

        /// <summary>A copy of the published files in the chosen save-copy folder, when there is one.</summary>
        public Task BackupFilesAsync()
        {
            if (string.IsNullOrEmpty(_publisherConfig.SaveCopyFolder))
            {
                return Task.CompletedTask;
            }

            return _backupService.BackupFilesAsync(Service.ComponentFilesList.SourceFolder, Path.Combine(_publisherConfig.SaveCopyFolder, _publisherConfig.Component.Name));
        }

        public void CleanTempFolder()
        {
            _reportProgressAction?.Invoke(ePublicationSteps.CleanTempFolder);
            Service?.CleanTempFolder();
        }

        private void Start(ComponentFilesList componentFilesList)
        {
            var work = new PublicationWorker(_cancellationTokenSource.Token, () => _reportProgressActionAsync);
            Service = new PublicationService(work.Worker, work.Event, work.ProgressInfo, componentFilesList, SerialNumber);
        }
    }
}
