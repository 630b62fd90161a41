/*
 * Exception that carries the HTTP status of a failed remote call, plus optional extra error text.
 */
using System;
using System.Net;

namespace SelroLin.Data.Exceptions
{
    public class RemoteRequestException : Exception
    {
        public HttpStatusCode HttpStatusCode { get; }
        public string MessageErro { get; }

        /// <summary>
        /// The base message includes only the status code; messageErro is stored separately and
        /// defaults to empty.
        /// </summary>
        public RemoteRequestException(HttpStatusCode httpStatusCode, string messageErro = "")
            : base($"Error to complete request. Status code: {httpStatusCode}")
        {
            HttpStatusCode = httpStatusCode;
            MessageErro = messageErro;
        }
    }
}
