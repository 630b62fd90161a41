using System;
using System.Net;

namespace Symeza.DataAccess.Exceptions
{
    /// <summary>
    /// A web API answered with a status outside 2xx.
    /// </summary>
    public class WebApiResponseException : Exception
    {
        public HttpStatusCode StatusCode { get; }

        public WebApiResponseException(HttpStatusCode statusCode)
            : base($"The web API answered {(int)statusCode} ({statusCode}).")
        {
            StatusCode = statusCode;
        }
    }
}
