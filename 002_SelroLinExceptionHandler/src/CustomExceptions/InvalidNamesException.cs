/*
 * Holds a list of invalid file names together with a message, either supplied directly or built
 * from localized resources and the count of names; the overridden Message returns that stored
 * text, which ExceptionService passes through unchanged.
 */
using SelroLin.ExceptionHandler.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace SelroLin.ExceptionHandler.CustomExceptions
{
    [Serializable]
    public class InvalidNamesException : Exception
    {
        private string _message;
        private IEnumerable<string> _invalidNames;

        public InvalidNamesException(IEnumerable<string> invalidNames)
        {
            if (invalidNames == null)
            {
                throw new ArgumentNullException("The parameter invalidNames must be not null");
            }

            _invalidNames = invalidNames;
            // For three names the text is HasFound, a space, 3, a space,
            // FilesWithInvalideCaracteres and a period, then a line break and
            // CheckYourNamesAndRestartProcess; Count() enumerates the sequence once, at
            // construction.
            _message = string.Format("{0} {1} {2}.\n{3}",
                LanguageResources.HasFound, invalidNames.Count(), LanguageResources.FilesWithInvalideCaracteres, LanguageResources.CheckYourNamesAndRestartProcess);
        }

        public InvalidNamesException(string message)
            : base(message)
        {
            _message = message;
        }

        public InvalidNamesException(string message, Exception innerException)
            : base(message, innerException)
        {
            _message = message;
        }

        public IEnumerable<string> InvalidNames
        {
            get { return _invalidNames; }
            set { _invalidNames = value; }
        }

        public override string Message { get { return _message; } }

        protected InvalidNamesException(
        SerializationInfo info, StreamingContext context)
        { }
    }
}
