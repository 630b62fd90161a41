/*
 * Sealed exception returning its constructor message from Message, optionally chaining an inner
 * exception; ExceptionService maps no text for it, so GetMessage continues to its inner exception.
 */
using System;

namespace SelroLin.ExceptionHandler.CustomExceptions
{
    public sealed class ZentatoRestorationException : Exception
    {
        private string _message;

        public ZentatoRestorationException(string message)
            : base(message)
        {
            _message = message;
        }

        public ZentatoRestorationException(string message, Exception innerException)
            : base(message, innerException)
        {
            _message = message;
        }

        public override string Message { get { return _message; } }
    }
}
