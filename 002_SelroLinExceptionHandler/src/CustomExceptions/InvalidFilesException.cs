/*
 * Carries a message and an optional help link in private fields and returns them through the
 * overridden Message and HelpLink; ExceptionService returns its Message unchanged.
 */
using System;
using System.Runtime.Serialization;

namespace SelroLin.ExceptionHandler.CustomExceptions
{
    [Serializable]
    public class InvalidFilesException : Exception
    {
        private string _message;
        private string _helpLink;

        public InvalidFilesException(string message)
            : base(message)
        {
            _message = message;
        }

        public InvalidFilesException(string message, string helpLink)
            : base(message)
        {
            _message = message;
            _helpLink = helpLink;
        }

        public override string Message { get { return _message; } }

        /// <summary>
        /// Returns the link from the two-argument constructor, or null when the one-argument
        /// constructor built the exception.
        /// </summary>
        public override string HelpLink
        {
            get
            {
                return _helpLink;
            }
        }

        protected InvalidFilesException(
        SerializationInfo info, StreamingContext context)
        { }
    }
}
