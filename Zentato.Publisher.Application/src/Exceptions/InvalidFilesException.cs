namespace Zentato.Publisher.Application.Exceptions
{
    /// <summary>002's exception of the same shape: the message for the user and the invalid files' log.</summary>
    public class InvalidFilesException : SelroLin.ExceptionHandler.CustomExceptions.InvalidFilesException
    {
        public InvalidFilesException(string message, string helpLink) : base(message, helpLink)
        {
        }
    }
}
