/*
 * Message severities, numbered implicitly: Error is 0 through Warning at 3.
 */
namespace Zentato.Publisher.Model.Commom.Enums
{
    public enum eMessageType
    {
        Error,

        Success,

        Alert,

        Warning
    }

}
