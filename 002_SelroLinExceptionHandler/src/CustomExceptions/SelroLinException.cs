/*
 * Exception whose Message returns the text given to its constructor, optionally chaining an inner
 * exception; ExceptionService.GetMessage returns that text as is whenever this is the first level
 * of a chain with mapped text.
 */
using System;
using System.Runtime.Serialization;

namespace SelroLin.ExceptionHandler.CustomExceptions
{
    [Serializable]
    public class SelroLinException : Exception
    {
        private string _message;

        public SelroLinException(string message)
            : base(message)
        {
            _message = message;
        }

        public SelroLinException(string message, Exception innerException)
            : base(message, innerException)
        {
            _message = message;
        }

        public override string Message { get { return _message; } }

        protected SelroLinException(
        SerializationInfo info, StreamingContext context)
        { }
    }
}
