/*
 * Builds a multi-line path-too-long message from the given message, or the PathTooLong resource
 * when it is null or empty, followed by optional Folder and File lines; the second constructor
 * does the same while chaining an inner exception, and the composed text is exposed only through
 * Message, while the base receives the raw message.
 */
using System;
using SelroLin.ExceptionHandler.Resources;

namespace SelroLin.ExceptionHandler.CustomExceptions
{
    public class PublisherPathTooLongException : Exception
    {
        private readonly string _message;

        public PublisherPathTooLongException(string message = "", string path = "", string file = "") : base(message)
        {
            _message = !string.IsNullOrEmpty(message) ? message : LanguageResources.PathTooLong;

            // With an empty message, path C:\a and file b.txt, Message is the PathTooLong text,
            // then a line with the Folder label and C:\a, then a line with the File label and
            // b.txt.
            if (!string.IsNullOrEmpty(path))
            {
                _message += "\n" + LanguageResources.Folder + ": " + path;
            }

            if (!string.IsNullOrEmpty(file))
            {
                _message += "\n" + LanguageResources.File + ": " + file;
            }
        }

        public PublisherPathTooLongException(Exception innerException, string message = "", string path = "", string file = "") : base(message, innerException)
        {
            _message = !string.IsNullOrEmpty(message) ? message : LanguageResources.PathTooLong;

            if (!string.IsNullOrEmpty(path))
            {
                _message += "\n" + LanguageResources.Folder + ": " + path;
            }

            if (!string.IsNullOrEmpty(file))
            {
                _message += "\n" + LanguageResources.File + ": " + file;
            }
        }

        public override string Message
        {
            get
            {
                return _message;
            }
        }
    }
}
