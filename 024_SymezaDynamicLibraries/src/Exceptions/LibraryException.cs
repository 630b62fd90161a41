using System;

namespace Symeza.DynamicLibraries.Exceptions
{
    public class LibraryException : Exception
    {
        public LibraryException(string message) : base(message)
        {
        }

        public LibraryException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
