namespace SelroLin.ControlsLibrary.Infrastructure.Enums
{
    /// <summary>
    /// The kind of a message dialog: its icon, and for YesNo a question with two answers.
    /// </summary>
    public enum eMessageType
    {
        Information,
        Warning,
        Error,
        YesNo
    }
}
