/*
 * Exception that stores the constructor's message and returns it from Message, with an optional
 * inner exception; ExceptionService.GetMessage hands this text straight back rather than
 * substituting a localized resource.
 */
using System;
using System.Runtime.Serialization;

namespace SelroLin.ExceptionHandler.CustomExceptions
{
    [Serializable]
    public class SingleMessageException : Exception
    {
        private string _message;

        public SingleMessageException(string message)
            : base(message)
        {
            _message = message;
        }

        public SingleMessageException(string message, Exception innerException)
            : base(message, innerException)
        {
            _message = message;
        }

        public override string Message { get { return _message; } }

        protected SingleMessageException(
        SerializationInfo info, StreamingContext context)
        { }
    }
}
