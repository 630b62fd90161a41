using System.Threading;
using System.Windows.Input;
using Zentato.Publisher.Application.Abstractions.Factory;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Command;
using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.Stores;

namespace Zentato.Publisher.ViewModels
{
    /// <summary>The running publication: PublicationProcessCommand starts at once; cancel stops it at its next step.</summary>
    public class RunningPublicationViewModel : ViewModelBase
    {
        private string _currentAction;
        private string _currentRunning;
        private string _currentProgress;
        private int _progress;
        private bool _isIndeterminate = true;

        public string CurrentAction { get => _currentAction; set { _currentAction = value; OnPropertyChanged(); } }

        public string CurrentRunning { get => _currentRunning; set { _currentRunning = value; OnPropertyChanged(); } }

        public string CurrentProgress { get => _currentProgress; set { _currentProgress = value; OnPropertyChanged(); } }

        public int Progress { get => _progress; set { _progress = value; OnPropertyChanged(); } }

        public bool IsIndeterminate { get => _isIndeterminate; set { _isIndeterminate = value; OnPropertyChanged(); } }

        public AsyncCommandBase PublicationProcessCommand { get; }

        public ICommand CancelCommand { get; }

        public ProgressPhaseBarViewModel ProgressPhaseBarViewModel { get; }

        public RunningPublicationViewModel(NavigationStore navigationStore, ModalNavigationStore modalNavigationStore, IValidationService validationService, IComponentsService componentsService, ILogService logService, IIOService ioService, IBackupService backupService, IStorageService storageService, IPublicationProcessFactory publicationProcessFactory, PublisherConfig publisherConfig)
        {
            var cancellationTokenSource = new CancellationTokenSource();
            ProgressPhaseBarPhase = 3;
            ProgressPhaseBarViewModel = new ProgressPhaseBarViewModel(this);
            CancelCommand = new SubmitCancelPublicationCommand(navigationStore, modalNavigationStore, cancellationTokenSource, publisherConfig, validationService, componentsService, logService, ioService, backupService, storageService, publicationProcessFactory);
            PublicationProcessCommand = new PublicationProcessCommand(cancellationTokenSource, this, modalNavigationStore, publisherConfig, logService, ioService, backupService, storageService, publicationProcessFactory);
            PublicationProcessCommand.Execute(null);
        }
    }
}
