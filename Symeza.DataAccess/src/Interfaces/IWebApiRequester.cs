using System.Net.Http;
using System.Threading.Tasks;

namespace Symeza.DataAccess.Interfaces
{
    /// <summary>
    /// Sends the requests of a ResourcesRepository. parameters become the query string (each
    /// property a name=value pair), oDataParameters the OData options ($filter, ...).
    /// </summary>
    public interface IWebApiRequester
    {
        HttpResponseMessage RequestResource(string resourceEndpoint, object parameters = null, object oDataParameters = null);

        HttpResponseMessage RequestResource(string resourceEndpoint, HttpMethod method, HttpContent content);

        HttpResponseMessage RequestResource(string resourceEndpoint, HttpMethod method, object parameters = null);

        Task<HttpResponseMessage> RequestResourceAsync(string resourceEndpoint, object parameters = null, object oDataParameters = null);

        Task<HttpResponseMessage> RequestResourceAsync(string resourceEndpoint, HttpMethod method, HttpContent content);

        Task<HttpResponseMessage> RequestResourceAsync(string resourceEndpoint, HttpMethod method, object parameters = null);
    }
}
