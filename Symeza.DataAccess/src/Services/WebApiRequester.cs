using Symeza.DataAccess.Enums;
using Symeza.DataAccess.Exceptions;
using Symeza.DataAccess.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Symeza.DataAccess.Services
{
    /// <summary>
    /// Sends the HTTP requests of the repositories through one HttpClient. The synchronous calls
    /// throw WebApiResponseException for a status outside 2xx (a connection failure comes as an
    /// AggregateException); the asynchronous calls hand every response back for the caller to
    /// check.
    /// </summary>
    public class WebApiRequester : IWebApiRequester
    {
        private readonly HttpClient _client;

        public WebApiRequester(eMediaType mediaType) : this(mediaType, new HttpClientHandler()) { }

        public WebApiRequester(eMediaType mediaType, HttpMessageHandler handler)
        {
            _client = new HttpClient(handler);
            _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(GetMediaTypeName(mediaType)));
        }

        public WebApiRequester(eMediaType mediaType, AuthenticationHeaderValue authorization) : this(mediaType)
        {
            _client.DefaultRequestHeaders.Authorization = authorization;
        }

        public WebApiRequester(eMediaType mediaType, NetworkCredential credentials, bool preAuthenticate)
            : this(mediaType, new HttpClientHandler { Credentials = credentials, PreAuthenticate = preAuthenticate }) { }

        public HttpResponseMessage RequestResource(string resourceEndpoint, object parameters = null, object oDataParameters = null)
        {
            return EnsureSuccess(RequestResourceAsync(resourceEndpoint, parameters, oDataParameters).Result);
        }

        public HttpResponseMessage RequestResource(string resourceEndpoint, HttpMethod method, HttpContent content)
        {
            return EnsureSuccess(RequestResourceAsync(resourceEndpoint, method, content).Result);
        }

        public HttpResponseMessage RequestResource(string resourceEndpoint, HttpMethod method, object parameters = null)
        {
            return EnsureSuccess(RequestResourceAsync(resourceEndpoint, method, parameters).Result);
        }

        public Task<HttpResponseMessage> RequestResourceAsync(string resourceEndpoint, object parameters = null, object oDataParameters = null)
        {
            return _client.GetAsync(GetUri(resourceEndpoint, parameters, oDataParameters));
        }

        public Task<HttpResponseMessage> RequestResourceAsync(string resourceEndpoint, HttpMethod method, HttpContent content)
        {
            return _client.SendAsync(new HttpRequestMessage(method, resourceEndpoint) { Content = content });
        }

        public Task<HttpResponseMessage> RequestResourceAsync(string resourceEndpoint, HttpMethod method, object parameters = null)
        {
            return _client.SendAsync(new HttpRequestMessage(method, GetUri(resourceEndpoint, parameters, null)));
        }

        private static HttpResponseMessage EnsureSuccess(HttpResponseMessage response)
        {
            if (!response.IsSuccessStatusCode)
            {
                response.Dispose();
                throw new WebApiResponseException(response.StatusCode);
            }

            return response;
        }

        private static string GetMediaTypeName(eMediaType mediaType)
        {
            switch (mediaType)
            {
                case eMediaType.Xml:
                    return "application/xml";
                case eMediaType.urlEncoded:
                    return "application/x-www-form-urlencoded";
                default:
                    return "application/json";
            }
        }

        /// <summary>
        /// Appends each property of parameters as name=value and each of oDataParameters as
        /// $name=value: new { filter = "Id eq 1" } gives $filter=Id%20eq%201.
        /// </summary>
        private static string GetUri(string resourceEndpoint, object parameters, object oDataParameters)
        {
            var query = new List<string>();
            AddQuery(query, parameters, string.Empty);
            AddQuery(query, oDataParameters, "$");

            if (query.Count == 0)
                return resourceEndpoint;

            var separator = !resourceEndpoint.Contains("?") ? "?" : resourceEndpoint.EndsWith("?") || resourceEndpoint.EndsWith("&") ? string.Empty : "&";
            return resourceEndpoint + separator + string.Join("&", query);
        }

        private static void AddQuery(List<string> query, object values, string prefix)
        {
            if (values == null)
                return;

            foreach (var property in values.GetType().GetProperties())
            {
                var value = property.GetValue(values);
                if (value != null)
                    query.Add(prefix + property.Name + "=" + Uri.EscapeDataString(Convert.ToString(value, CultureInfo.InvariantCulture)));
            }
        }
    }
}
