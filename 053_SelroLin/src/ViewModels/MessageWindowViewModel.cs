/*
 * Prepares a standalone message dialog containing the text, the title, an optional OK button and a
 * close caption. It also sets an icon and heading chosen from the message type, and optionally a
 * details link taken from an exception's HelpLink. Everything is decided in the constructor; only
 * the close caption, link URI and link text have notifying setters.
 */
using System;
using SelroLin.Commands;
using SelroLin.Model.Commom.Enums;
using SelroLin.Resources.UpdateResources;
using System.Windows;
using System.Windows.Input;

namespace SelroLin.ViewModels;

internal class MessageWindowViewModel : ViewModelBase
{
    private readonly string _message;
    private readonly string? _title;
    private readonly bool _showButtonOk;
    private readonly string? _buttonValue;

    private string? _messageType;
    private string? _messageIcon;
    private bool _linkVisibility;
    private string? _urlLink;
    private readonly Exception? _exception;
    private string? _btnCloseContent;
    private string? _viewDetailsUri;
    private string? _linkText;

    public MessageWindowViewModel(string message, string applicationCurrentName, eMessageType type, string? buttonValue = null, string? btnCloseContent = null, bool setLinkMessage = false, Exception? ex = null)
    {
        _message = message;
        _buttonValue = buttonValue;
        // The OK button shows only when a caption is supplied; Hidden keeps its layout space
        // instead of collapsing it.
        _showButtonOk = buttonValue != null;
        _title = applicationCurrentName;
        _exception = ex;

        if (btnCloseContent == null)
            _btnCloseContent = UpdateResources.Close;
        else
            _btnCloseContent = btnCloseContent;

        SetMessageType(type);

        // When setLinkMessage is true an exception must also be passed, since SetLinkMessage reads
        // ex.HelpLink and a null exception throws there.
        if (setLinkMessage)
            SetLinkMessage(_exception!);
    }

    public ICommand? ViewDetailsCommand { get; }
    public string Message => _message;
    public string? Title => _title;
    public string? MessageType => _messageType;
    public string? MessageIcon => _messageIcon;
    public string? ButtonValue => _buttonValue;
    public Visibility ShowButtonOk => _showButtonOk ? Visibility.Visible : Visibility.Hidden;
    public Visibility ViewDetailsVisibility => _linkVisibility ? Visibility.Visible : Visibility.Hidden;
    public string? BtnCloseContent
    {
        get => _btnCloseContent;
        set
        {
            if (value != _btnCloseContent)
            { _btnCloseContent = value; RaisePropertyChanged(() => BtnCloseContent); }
        }
    }
    public string? ViewDetailsUri
    {
        get => _viewDetailsUri;
        set
        {
            if (value != _viewDetailsUri)
            { _viewDetailsUri = value; RaisePropertyChanged(() => ViewDetailsUri); }
        }
    }
    public string? LinkText
    {
        get => _linkText;
        set
        {
            if (value != _linkText)
            { _linkText = value; RaisePropertyChanged(() => LinkText); }
        }
    }

    private void SetMessageType(eMessageType type)
    {
        // These are independent checks rather than else-if; a type other than the three listed
        // leaves icon and heading null.
        if (type == eMessageType.Warning)
        {
            _messageIcon = "/Images/Alert.png";
            _messageType = UpdateResources.Alert;
        }
        if (type == eMessageType.Error)
        {
            _messageIcon = "/Images/Error.png";
            _messageType = UpdateResources.AnErrorHasOcurred;
        }
        if (type == eMessageType.Success)
        {
            _messageIcon = "/Images/Apply.png";
            _messageType = UpdateResources.ExecutionWasSuccessful;
        }
    }

    private void SetLinkMessage(Exception ex)
    {
        // The help link serves as both the target URI and the visible text, so a null HelpLink
        // leaves both null while the link area still becomes visible.
        _urlLink = ex.HelpLink;
        ViewDetailsUri = _urlLink;
        LinkText = _urlLink;
        _linkVisibility = true;
    }
}
