using System;
using SymeZa.Unconformity;

namespace Symeza.DynamicLibraries.Unconformity
{
    /// <summary>
    /// The dynamic libraries could not be loaded; the description is the exception's message.
    /// </summary>
    public class LibraryUnconformity : AbstractUnconformity
    {
        public LibraryUnconformity(Exception exception, object sender)
        {
            Sender = sender;
            InnerException = exception;
            Description = exception == null ? "" : exception.Message;
        }
    }
}
