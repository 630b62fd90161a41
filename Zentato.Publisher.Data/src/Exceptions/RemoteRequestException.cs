using System;
using System.Net;

namespace Zentato.Publisher.Data.Exceptions
{
    public class RemoteRequestException : Exception
    {
        public HttpStatusCode HttpStatusCode { get; }

        public RemoteRequestException(HttpStatusCode httpStatusCode, string message)
            : base($"{message}. Status code: {httpStatusCode}")
        {
            HttpStatusCode = httpStatusCode;
        }
    }
}
