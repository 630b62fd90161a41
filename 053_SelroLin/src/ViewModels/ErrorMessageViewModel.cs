/*
 * Backs an error, warning or success modal: the constructor fixes the message, title and
 * close-button caption, decides whether a details link shows, then picks an icon path and heading
 * from the message type. A details command is bound to the newest log file in a SelroLin folder
 * under the temp path. A cancel command closes the modal through the shared modal store, and a
 * close command targets the application. The icon, heading and link values sit in private fields
 * behind read-only getters that raise no change notification, so they are settled during
 * construction.
 */
using SelroLin.Commands;
using SelroLin.Model.Commom.Enums;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using SelroLin.Resources.UpdateResources;
using SelroLin.Stores;

namespace SelroLin.ViewModels;

internal class ErrorMessageViewModel : ViewModelBase
{
    private string? _messageType;
    private string? _messageIcon;
    private string? _viewDetailsVisibility;
    private string? _linkText;

    public ErrorMessageViewModel(ModalNavigationStore modalNavigationStore, string message, string applicationCurrentName, eMessageType messageType, string? buttonValue = null,
        string? btnCloseContent = null, string viewDetailsVisibility = "Visible", string? errorDetails = null)
    {
        Message = message;
        ButtonValue = buttonValue;
        Title = applicationCurrentName;
        // A null caption falls back to the localized Close text; an empty string is kept as given.
        BtnCloseContent = btnCloseContent ?? UpdateResources.Close;
        SetMessageDetails(viewDetailsVisibility);
        // The log path is resolved once here, while LogFilePath searches the folder again on every
        // read, so the two can differ if a newer log appears later.
        ViewDetailsCommand = new ViewDetailsCommand(GetMostRecentLogFilePath());
        CancelCommand = new CloseModalCommand(modalNavigationStore);
        CloseCommand = new CloseApplicationCommand();
        SetMessageType(messageType);
    }

    public string Title { get; }

    public string Message { get; }

    public string? ButtonValue { get; }

    public string? BtnCloseContent { get; }

    public string? MessageType => _messageType;

    public string? MessageIcon => _messageIcon;

    public string? ViewDetailsVisibility => _viewDetailsVisibility;

    public string? LinkText => _linkText;

    public ICommand CancelCommand { get; }

    public ICommand CloseCommand { get; }

    public ICommand ViewDetailsCommand { get; }
    public string LogFilePath => GetMostRecentLogFilePath();

    private void SetMessageDetails(string visibility)
    {
        // Only the exact, case-sensitive string "Visible" shows the link; "visible" or null both
        // yield "Hidden" and an empty link text.
        _viewDetailsVisibility = visibility == "Visible" ? "Visible" : "Hidden";
        _linkText = visibility == "Visible" ? UpdateResources.ViewDetails : string.Empty;
    }

    private string GetMostRecentLogFilePath()
    {
        // Logs are looked for in a "SelroLin" folder under the user's temp path; if it is missing,
        // an empty path is returned rather than throwing.
        var tempPath = Path.Combine(Path.GetTempPath(), "SelroLin");
        if (!Directory.Exists(tempPath))
        {
            return string.Empty;
        }

        // Matching files are sorted newest-first by creation time, so a log created after another
        // comes first; an empty folder gives an empty list and so an empty path.
        var logFiles = Directory.GetFiles(tempPath, "log*.txt")
            .OrderByDescending(f => new FileInfo(f).CreationTime)
            .ToList();

        return logFiles.FirstOrDefault() ?? string.Empty;
    }

    public void SetMessageType(eMessageType messageType)
    {

        switch (messageType)
        {
            case eMessageType.Warning:
                _messageIcon = "/Images/Alert.png";
                _messageType = UpdateResources.Alert;
                break;
            case eMessageType.Error:
                _messageIcon = "/Images/Error.png";
                _messageType = UpdateResources.AnErrorHasOcurred;
                break;
            case eMessageType.Success:
                _messageIcon = "/Images/Apply.png";
                _messageType = UpdateResources.ExecutionWasSuccessful;
                break;
            // Any other enum value sets both icon and heading to empty strings rather than leaving
            // them null.
            default:
                _messageIcon = string.Empty;
                _messageType = string.Empty;
                break;
        }
    }
}
