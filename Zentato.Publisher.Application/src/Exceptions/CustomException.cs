using System;

namespace Zentato.Publisher.Application.Exceptions
{
    /// <summary>
    /// Its message is the key of a text in the program's resources (ExceptionHandler translates it).
    /// </summary>
    public class CustomException : Exception
    {
        public CustomException(string message, Exception ex = null) : base(message, ex)
        {
        }
    }
}
