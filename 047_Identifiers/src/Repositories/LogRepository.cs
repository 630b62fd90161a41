/*
 * Posts HardwareInformation data to the HardwareInformations address under a base URI, using Post
 * from its ResourcesRepository base.
 */
using Symeza.DataAccess.RepositoryBase;
using Symeza.DataAccess.Services;
using Zentato.Entities;

namespace Identifiers.Repositories
{
    public class LogRepository : ResourcesRepository
    {
        private string _serviceBaseUri;

        public LogRepository(WebApiRequester webApiRequester, string serviceBaseUri) : base(webApiRequester)
        {
            _serviceBaseUri = serviceBaseUri;
        }

        public void PostLog(HardwareInformation data)
        {
            // The base URI is used as given, so a trailing slash produces a double slash before
            // HardwareInformations.
            var serviceAddress = string.Format("{0}/HardwareInformations", _serviceBaseUri);

            // Any exception from Post is caught and discarded, so PostLog returns normally whether
            // or not the request succeeded.
            try
            {
                Post(serviceAddress, data);
            }
            catch
            {
            }
        }
    }
}
