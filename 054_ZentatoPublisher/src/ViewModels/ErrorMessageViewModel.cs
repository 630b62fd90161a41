using System.Windows.Input;
using Zentato.Publisher.Command;
using Zentato.Publisher.Model.Commom.Enums;
using Zentato.Publisher.Resources.PublisherResources;
using Zentato.Publisher.Stores;

namespace Zentato.Publisher.ViewModels
{
    /// <summary>
    /// The error modal, as 053's of the same name: the message, its heading by type, a details link
    /// (the invalid files' log for InvalidFilesException) and a close button.
    /// </summary>
    public class ErrorMessageViewModel : ViewModelBase
    {
        public string Title { get; }

        public string Message { get; }

        public string ButtonValue { get; }

        public string BtnCloseContent { get; }

        public string MessageType { get; }

        public string ViewDetailsVisibility { get; }

        public string ErrorDetails { get; }

        /// <summary>The command that raised the error.</summary>
        public string ErrorSource { get; set; }

        public ICommand CloseCommand { get; }

        public ErrorMessageViewModel(ModalNavigationStore modalNavigationStore, string message, string applicationCurrentName, eMessageType messageType = eMessageType.Error, string buttonValue = null,
            string btnCloseContent = null, string viewDetailsVisibility = "Visible", string errorDetails = null)
        {
            Message = message;
            Title = applicationCurrentName;
            ButtonValue = buttonValue;
            BtnCloseContent = btnCloseContent ?? PublisherResources.Close;
            ViewDetailsVisibility = viewDetailsVisibility == "Visible" ? "Visible" : "Hidden";
            ErrorDetails = errorDetails;
            MessageType = messageType == eMessageType.Error ? PublisherResources.AnErrorHasOcurred : messageType == eMessageType.Warning ? PublisherResources.Alert : string.Empty;
            CloseCommand = new CloseModalCommand(modalNavigationStore);
        }

        private sealed class CloseModalCommand(ModalNavigationStore modalNavigationStore) : CommandBase
        {
            public override void Execute(object parameter) => modalNavigationStore.Close();
        }
    }
}
