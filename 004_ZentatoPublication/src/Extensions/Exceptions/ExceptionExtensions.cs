/*
 * Checks whether an exception's direct inner exception is a WebException that carries an HTTP 403
 * Forbidden response; every other case returns false.
 */
using System.Net;
using System;

namespace Zentato.Publication.Extensions.Exceptions
{
    internal static class ExceptionExtensions
    {
        public static bool IsSasExpiredException(this Exception exception)
        {
            if (exception.InnerException is WebException)
            {
                WebException webException = exception.InnerException as WebException;
                if (webException.Status == WebExceptionStatus.ProtocolError)
                {
                    if (((HttpWebResponse)webException.Response).StatusCode == HttpStatusCode.Forbidden)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
