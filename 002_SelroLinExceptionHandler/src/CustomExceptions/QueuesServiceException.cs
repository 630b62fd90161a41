/*
 * Exception whose Message returns the text given to its constructor, optionally with an inner
 * exception; ExceptionService has no branch for this type, so GetMessage skips it and looks at its
 * inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace SelroLin.ExceptionHandler.CustomExceptions
{
    [Serializable]
    public class QueuesServiceException : Exception
    {
        private string _message;

        public QueuesServiceException(string message)
            : base(message)
        {
            _message = message;
        }

        public QueuesServiceException(string message, Exception innerException)
            : base(message, innerException)
        {
            _message = message;
        }

        public override string Message { get { return _message; } }

        protected QueuesServiceException(
        SerializationInfo info, StreamingContext context)
        { }
    }
}
