/*
 * Sends CRUD requests to resource endpoints through an injected web API requester, turning JSON
 * reply bodies into typed results on reads. Writes and deletes return the raw HttpResponseMessage
 * to the caller. Post and Put payloads are serialized with one settings object. That object is
 * built in the constructor and shared by every write call. Reads call the generic Serializer
 * without those settings, and only the async read path checks the status code and disposes the
 * response itself.
 */
using Newtonsoft.Json;
using Symeza.DataAccess.Exceptions;
using Symeza.DataAccess.Infrastructure;
using Symeza.DataAccess.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Symeza.DataAccess.RepositoryBase
{
    /// <summary>
    ///  Knows how to structure and perform CRUD operations to consume a resource endpoint.    
    /// </summary>
    public class ResourcesRepository : IResourcesRepository
    {
        /// <summary>
        /// Every request in this class goes through this requester; the class opens no HTTP
        /// connection of its own.
        /// </summary>
        private IWebApiRequester _webApiRequester;
        
        /// <summary>
        /// Returns the same instance the write methods use, so changing a property on it changes
        /// how later payloads are serialized.
        /// </summary>
        public JsonSerializerSettings SerializeSettings
        {
            get
            {
                return _serializeSettings;
            }
        }

        /// <summary>
        /// Passing null options keeps DateTimeZoneHandling at RoundtripKind.
        /// </summary>
        public ResourcesRepository(IWebApiRequester webApiRequester): this(webApiRequester, null) { }

        public ResourcesRepository(IWebApiRequester webApiRequester, IWebApiRequesterOptions options)
        {
            _webApiRequester = webApiRequester;

            // TypeNameHandling.Objects writes a $type entry for each object, and
            // PreserveReferencesHandling.Objects writes $id and $ref entries. With
            // ReferenceLoopHandling.Serialize, a cyclic graph is therefore written as references
            // instead of failing.
            _serializeSettings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.Objects,
                ReferenceLoopHandling = ReferenceLoopHandling.Serialize,
                PreserveReferencesHandling = PreserveReferencesHandling.Objects,
                DateTimeZoneHandling = DateTimeZoneHandling.RoundtripKind
            };
            // Options can override only the time zone handling; the other three settings stay
            // fixed.
            if(options != null)
            {
                _serializeSettings.DateTimeZoneHandling = options.DateTimeZoneHandling;
            }
        }

        public T Get<T>(string resourceEndpoint)
        {
            return Get<T>(resourceEndpoint, null, null);
        }

        public T Get<T>(string resourceEndpoint, object parameters = null, object oDataParameters = null)
        {
            // This blocks until the body text is read. The requester's synchronous call has
            // already thrown WebApiResponseException for a failed status.
            string json = _webApiRequester
                        .RequestResource(resourceEndpoint, parameters, oDataParameters)
                        .Content.ReadAsStringAsync().Result;

            // The shared serializer settings are not passed here, so $type and $ref handling on
            // reads depends on Serializer's own defaults.
            return Serializer<T>.Deserialize(json);
        }

        public IEnumerable<T> GetMany<T>(string resourceEndpoint)
        {
            return GetMany<T>(resourceEndpoint, null, null);
        }

        public IEnumerable<T> GetMany<T>(string resourceEndpoint, object data = null, object odataFilter = null)
        {
            string json = _webApiRequester
                        .RequestResource(resourceEndpoint, data, odataFilter)
                        .Content.ReadAsStringAsync().Result;

            // Same steps as Get, but the target type is the sequence, so GetMany<Order> parses the
            // body as IEnumerable<Order>.
            return Serializer<IEnumerable<T>>.Deserialize(json);
        }

        public HttpResponseMessage Post<T>(string resourceEndpoint, T data)
        {
            // StringContent built with only an encoding gets the text/plain media type.
            var content = new StringContent(Serializer.Serialize(data, _serializeSettings), System.Text.Encoding.UTF8);           
            return _webApiRequester.RequestResource(resourceEndpoint, HttpMethod.Post, content);                               
        }
        
        public HttpResponseMessage Put(string resourceEndpoint)
        {
            return _webApiRequester.RequestResource(resourceEndpoint, HttpMethod.Put);
        }

        public HttpResponseMessage Put<T>(string resourceEndpoint, T data)
        {
            var content = new StringContent(Serializer.Serialize(data, _serializeSettings), System.Text.Encoding.UTF8);                            
            return _webApiRequester.RequestResource(resourceEndpoint, HttpMethod.Put, content);                               
        }
        
        public HttpResponseMessage Delete(string resourceEndpoint)
        {
            return Delete(resourceEndpoint, null);
        }

        /// <summary>
        /// The parameters go to the requester together with the method, while Post and Put hand it
        /// serialized content instead.
        /// </summary>
        public HttpResponseMessage Delete(string resourceEndpoint, object parameters = null)
        {            
            return _webApiRequester.RequestResource(resourceEndpoint, HttpMethod.Delete, parameters);
        }
        
        public async Task<T> GetAsync<T>(string resourceEndpoint)
        {
            return await GetAsync<T>(resourceEndpoint, null, null);
        }
        
        public async Task<T> GetAsync<T>(string resourceEndpoint, object parameters = null, object oDataParameters = null)
        {
            var response = await _webApiRequester
                                    .RequestResourceAsync(resourceEndpoint, parameters, oDataParameters);

            // The requester's async calls return every status, so it is checked here: a
            // non-success reply throws WebApiResponseException with its status code, before the
            // body is read.
            if (!response.IsSuccessStatusCode)
            {
                throw new WebApiResponseException(response.StatusCode);
            }

            string jsonContent = await response.Content.ReadAsStringAsync();         
            // The body has already been copied into jsonContent, so the response can be released
            // before parsing.
            response.Dispose();

            //try to use it as IEnumerable<T>, if parsing as IEnumerable<T> returns single item, return it as T
            var actual = Serializer<object>.Deserialize(jsonContent);
            if(actual != null)
                // For GetManyAsync, T is itself the collection that the array holds.
                if (actual.GetType().Equals(typeof(Newtonsoft.Json.Linq.JArray)) && !typeof(System.Collections.IEnumerable).IsAssignableFrom(typeof(T)))
                {
                    var manyResult = Serializer<IEnumerable<T>>.Deserialize(jsonContent);
                    // Count() enumerates the deserialized sequence once before FirstOrDefault
                    // reads it again.
                    if(manyResult.Count() <= 1)
                        return manyResult.FirstOrDefault();
                }

            return Serializer<T>.Deserialize(jsonContent);            
        }
        
        public async Task<IEnumerable<T>> GetManyAsync<T>(string resourceEndpoint)
        {
            return await GetManyAsync<T>(resourceEndpoint, null);
        }
        
        public async Task<IEnumerable<T>> GetManyAsync<T>(string resourceEndpoint, object parameters = null, object oDataParameters = null)
        {            
            // IEnumerable<T> is itself enumerable, so GetAsync skips its single-item unwrap and
            // returns the whole array.
            return await GetAsync<IEnumerable<T>>(resourceEndpoint, parameters, oDataParameters);                                           
        }
    
        /// <summary>
        /// The response is returned whatever its status; unlike GetAsync, no success check is made
        /// here.
        /// </summary>
        public async Task<HttpResponseMessage> PostAsync<T>(string resourceEndpoint, T data)
        {
            var content = new StringContent(Serializer.Serialize(data, _serializeSettings), System.Text.Encoding.UTF8);

            return await _webApiRequester.RequestResourceAsync(resourceEndpoint, HttpMethod.Post, content);                            
        }
        
        public async Task<HttpResponseMessage> PutAsync(string resourceEndpoint)
        {
            // Sends a PUT with no body, for endpoints that act on the URL alone.
            return await _webApiRequester.RequestResourceAsync(resourceEndpoint, HttpMethod.Put);            
        }
    
        public async Task<HttpResponseMessage> PutAsync<T>(string resourceEndpoint, T data)
        {
            var content = new StringContent(Serializer.Serialize(data, _serializeSettings), System.Text.Encoding.UTF8);            
            return await _webApiRequester.RequestResourceAsync(resourceEndpoint, HttpMethod.Put, content);                    
        }
        
        public async Task<HttpResponseMessage> DeleteAsync(string resourceEndpoint)
        {
            return await DeleteAsync(resourceEndpoint, null);
        }
        
        public async Task<HttpResponseMessage> DeleteAsync(string resourceEndpoint, object parameters = null)
        {
            return await _webApiRequester.RequestResourceAsync(resourceEndpoint, HttpMethod.Delete, parameters);
            
        }

        /// <summary>
        /// Assigned once in the constructor and never replaced afterwards, so every write call uses
        /// this instance.
        /// </summary>
        private JsonSerializerSettings _serializeSettings;
    }
    
}
