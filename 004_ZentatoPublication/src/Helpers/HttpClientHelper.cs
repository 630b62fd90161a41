/*
 * Hands out one HttpClient that is created once when the class is first used and shared across the
 * whole process.
 */
namespace Zentato.Publication.Helpers
{
    using System.Net.Http;

    public class HttpClientHelper
    {
        private static readonly HttpClient _httpClient = new HttpClient();

        public static HttpClient GetHttpClient()
        {
            return _httpClient;
        }
    }
}
