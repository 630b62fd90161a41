using System.IO;
using System.Windows.Input;
using Zentato.Publisher.Application.Abstractions.Factory;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Command;
using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.Model.Commom.Enums;
using Zentato.Publisher.Model.Components.Entities;
using Zentato.Publisher.Stores;

namespace Zentato.Publisher.ViewModels
{
    /// <summary>
    /// The question whether to continue the interrupted publication: yes continues it from its
    /// control lists (SubmitContinuePublicationCommand), no drops them and publishes anew.
    /// </summary>
    public class ContinuePublicationViewModel : ViewModelBase
    {
        private readonly string[] _controlLists;
        private readonly ICommand _loadRunningPublication;
        private readonly ModalNavigationStore _modalNavigationStore;

        public string Message { get; }

        public string Title { get; }

        public eMessageType MessageType { get; }

        public ComponentFilesList ComponentFilesList { get; }

        public string ContinueText { get; }

        public string NoText { get; }

        public ICommand ContinueCommand { get; }

        public ICommand NoCommand { get; }

        public ContinuePublicationViewModel(NavigationStore navigationStore, ModalNavigationStore modalNavigationStore, PublisherConfig publisherConfig, IValidationService validationService, IComponentsService componentsService, ILogService logService, IIOService ioService, IBackupService backupService, IStorageService storageService, IPublicationProcessFactory publicationProcessFactory,
            string message, string title, eMessageType messageType, ComponentFilesList componentFilesList, string controlListPath, string controlListToUploadPath, string contentControlListPath, string contentControlListToUploadPath, string continueText, string noText)
        {
            _modalNavigationStore = modalNavigationStore;
            _controlLists = new[] { controlListPath, controlListToUploadPath, contentControlListPath, contentControlListToUploadPath };
            Message = message;
            Title = title;
            MessageType = messageType;
            ComponentFilesList = componentFilesList;
            ContinueText = continueText;
            NoText = noText;
            ContinueCommand = new SubmitContinuePublicationCommand(navigationStore, modalNavigationStore, publisherConfig, validationService, componentsService, logService, ioService, backupService, storageService, publicationProcessFactory);
            _loadRunningPublication = new LoadRunningPublicationViewModelCommand(navigationStore, modalNavigationStore, validationService, componentsService, logService, backupService, ioService, storageService, publicationProcessFactory, publisherConfig);
            NoCommand = new RelayCommand(PublishAnew);
        }

        private void PublishAnew()
        {
            foreach (var controlList in _controlLists)
            {
                if (File.Exists(controlList))
                {
                    File.Delete(controlList);
                }
            }

            _modalNavigationStore.Close();
            _loadRunningPublication.Execute(null);
        }

        private sealed class RelayCommand(System.Action action) : CommandBase
        {
            public override void Execute(object parameter) => action();
        }
    }
}
