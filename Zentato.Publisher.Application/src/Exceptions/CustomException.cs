using System;

namespace Zentato.Publisher.Application.Exceptions
{
    /// <summary>
    /// 048's exception of the same shape. Its message is the key of a text in the program's resources
    /// (ExceptionHandler translates it).
    /// </summary>
    public class CustomException : SelroLin.Application.Exceptions.CustomException
    {
        public CustomException(string message, Exception ex = null) : base(message, ex)
        {
        }
    }
}
