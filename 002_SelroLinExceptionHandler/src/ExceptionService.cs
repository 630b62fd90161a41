/*
 * Turns an exception chain into text: GetMessage walks from the outer exception inward and returns
 * the first non-empty text that GetExceptionMessage produces, falling back to the ErrorUnexpected
 * resource, while GetMessageToZentato joins every level's raw Message with its mapped text as
 * HTML. GetExceptionMessage tests the exception against a fixed list of types in order and hands
 * framework families (InvalidOperationException, CommunicationException, IOException,
 * FormatException, HTTP errors) to private helpers that pick a localized resource by subtype or
 * status. An empty string from the mapper means no text for that level.
 */
using Symeza.DataAccess.Exceptions;
using SelroLin.ExceptionHandler.CustomExceptions;
using System;
using System.Data.Services.Client;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security;
using System.ServiceModel;
using System.Web.Http;

namespace SelroLin.ExceptionHandler
{
    public static class ExceptionService
    {
        /// <summary>
        /// Return the not error message if contains.
        /// If not found, return unknown error message
        /// </summary>
        /// <param name="exception">Exception</param>
        /// <returns>A message </returns>
        public static string GetMessage(Exception exception)
        {
            // Outer-first search: a level whose type has no mapping yields an empty string and the
            // loop moves to its InnerException. For example, a QueuesServiceException wrapping a
            // DirectoryNotFoundException maps to nothing at the top, so the result is the
            // DirectoryNotFound resource text.
            while (exception != null)
            {
                var message = GetExceptionMessage(exception);

                if (!string.IsNullOrEmpty(message))
                {
                    return message;
                }

                exception = exception.InnerException;
            }

            // Reached when exception is null on entry or no level in the chain has a mapped,
            // non-empty text.
            return Resources.LanguageResources.ErrorUnexpected;
        }

        /// <summary>
        /// Retorna a mensagem de erro para o Zentato com alguns detalhes extras e links
        /// </summary>
        /// <param name="exception">Exception</param>
        /// <returns>Mensagem de erro para o Zentato</returns>
        public static string GetMessageToZentato(Exception exception)
        {
            // Each level adds its own Message, a <br>, the mapped text (possibly empty) and two
            // <br>, so a two-level chain gives four text segments; a null exception returns the
            // empty string.
            var message = string.Empty;

            while (exception != null)
            {
                message += string.Format("{0}<br>{1}<br><br>", exception.Message, GetExceptionMessage(exception));
                exception = exception.InnerException;
            }

            return message;
        }

        /// <summary>
        /// Return the exception message for a single exception
        /// </summary>
        /// <param name="ex">Exception.</param>
        /// <returns>The message.</returns>
        private static string GetExceptionMessage(Exception ex)
        {
            // Checks run top to bottom and the first matching type wins; because is also matches
            // subclasses, a WebException is caught by the InvalidOperationException test below and
            // resolved inside GetInvalidOperationException.
            if (ex is InvalidFilesException)
            {
                return ex.Message;
            }

            if (ex is InvalidOperationException)
            {
                return GetInvalidOperationException((InvalidOperationException)ex);
            }

            if (ex is CommunicationException)
            {
                return GetCommunicationExceptionMessage((CommunicationException)ex);
            }

            if (ex is IOException)
            {
                return GetIOExceptionMessage((IOException)ex);
            }

            if (ex is FormatException)
            {
                return GetFormatExceptionMessage((FormatException)ex);
            }

            if (ex is HttpRequestException)
            {
                return GetHttpRequestException((HttpRequestException)ex);
            }

            if (ex is HttpResponseException)
            {
                return GetHttpResponseException((HttpResponseException)ex);
            }

            if (ex is InvalidNamesException)
            {
                return ex.Message;
            }

            // SingleMessageException and SelroLinException, like InvalidFilesException and
            // InvalidNamesException, return their Message unchanged; exceptions without a branch
            // here, such as QueuesServiceException and ZentatoRestorationException, fall through
            // to the empty string.
            if (ex is SingleMessageException)
            {
                return ex.Message;
            }

            if (ex is SelroLinException)
            {
                return ex.Message;
            }

            if (ex is SocketException)
            {
                return Resources.LanguageResources.SocketException;
            }

            if (ex is SecurityException)
            {
                return Resources.LanguageResources.SecurityException;
            }

            if (ex is PublisherPathTooLongException)
            {
                return ex.Message;
            }

            // Only a status of InternalServerError maps to text; any other status falls through to
            // the empty string, so GetMessage keeps looking in the inner exceptions.
            if (ex is WebApiResponseException && (ex as WebApiResponseException).StatusCode == HttpStatusCode.InternalServerError)
            {
                return Resources.LanguageResources.NotHavePublicationsInternalServerError;
            }

            return string.Empty;
        }

        private static string GetHttpRequestException(HttpRequestException ex)
        {
            return string.Format("{0}", ex.Message);
        }

        private static string GetHttpResponseException(HttpResponseException ex)
        {
            // Appends the string form of the HttpResponseMessage carried by the exception after
            // the exception's own message.
            return string.Format("{0}. Response: {1}", ex.Message, ex.Response.ToString());
        }

        private static string GetInvalidOperationException(InvalidOperationException ex)
        {
            // WebException is tested first for its status-based text; DataServiceRequestException
            // keeps its original message under the resource heading, and every other
            // InvalidOperationException, for example ObjectDisposedException, gets the generic
            // resource.
            if (ex is WebException)
            {
                return GetWebExceptionMessage((WebException)ex);
            }

            if (ex is DataServiceRequestException)
            {
                return string.Format("{0}\n{1}", Resources.LanguageResources.DataServiceRequestException, ex.Message);
            }

            return Resources.LanguageResources.InvalidOperationException;
        }

        private static string GetWebExceptionMessage(WebException ex)
        {
            // Four statuses have their own text; any other, such as NameResolutionFailure, falls
            // back to CouldNotConnectError.
            switch (ex.Status)
            {
                // Proxy Error
                case WebExceptionStatus.RequestProhibitedByProxy:
                    // Three lines joined by line breaks: the access-failure text, the follow-link
                    // text and a fixed support link.
                    return string.Format("{0}\n{1}\n{2}",
                        Resources.LanguageResources.CouldNotAccess,
                        Resources.LanguageResources.FollowLinkBellowMsg,
                        "http://kb.example/support/pt-br/Paginas/KB860.aspx");

                case WebExceptionStatus.ConnectFailure:
                    return Resources.LanguageResources.ConnectFailure;

                case WebExceptionStatus.ConnectionClosed:
                    return Resources.LanguageResources.ConnectionClosed;

                case WebExceptionStatus.Timeout:
                    return Resources.LanguageResources.Timeout;

                default:
                    return Resources.LanguageResources.CouldNotConnectError;
            }
        }

        private static string GetCommunicationExceptionMessage(CommunicationException ex)
        {
            // The four listed subtypes put the resource text on the first line and the original
            // message on the second; other CommunicationExceptions, for example
            // EndpointNotFoundException or FaultException, get only CouldNotConnectError.
            if (ex is AddressAccessDeniedException)
            {
                return string.Format("{0}\n{1}", Resources.LanguageResources.AddresAccessDenied, ex.Message);
            }

            if (ex is AddressAlreadyInUseException)
            {
                return string.Format("{0}\n{1}", Resources.LanguageResources.AddressAlreadyInUse, ex.Message);
            }

            if (ex is ChannelTerminatedException)
            {
                return string.Format("{0}\n{1}", Resources.LanguageResources.ChannelTerminated, ex.Message);
            }

            if (ex is ServerTooBusyException)
            {
                return string.Format("{0}\n{1}", Resources.LanguageResources.ServerTooBusy, ex.Message);
            }

            return Resources.LanguageResources.CouldNotConnectError;
        }

        private static string GetIOExceptionMessage(IOException ex)
        {
            // Each known IOException subtype returns only its resource text, without the file or
            // path in the original message; PathTooLongException here is the framework type, not
            // PublisherPathTooLongException, which is handled separately.
            if (ex is DirectoryNotFoundException)
            {
                return string.Format("{0}", Resources.LanguageResources.DirectoryNotFound);
            }

            if (ex is FileNotFoundException)
            {
                return string.Format("{0}", Resources.LanguageResources.FileNotFound);
            }

            if (ex is FileLoadException)
            {
                return string.Format("{0}", Resources.LanguageResources.FileLoad);
            }

            if (ex is PathTooLongException)
            {
                return string.Format("{0}", Resources.LanguageResources.PathTooLong);
            }

            return Resources.LanguageResources.IOException;
        }

        private static string GetFormatExceptionMessage(FormatException ex)
        {
            // CookieException and UriFormatException both derive from FormatException and get
            // their own text; any other FormatException gets the generic one.
            if (ex is CookieException)
            {
                return string.Format("{0}", Resources.LanguageResources.CookieException);
            }

            if (ex is UriFormatException)
            {
                return string.Format("{0}", Resources.LanguageResources.UriFormatException);
            }

            return Resources.LanguageResources.FormatException;
        }
    }
}
