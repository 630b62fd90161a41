using Symeza.DataAccess.Interfaces;
using System.Collections.Generic;

namespace Symeza.DataAccess.RepositoryBase
{
    /// <summary>
    /// A ResourcesRepository of one resource type; a status outside 2xx throws
    /// WebApiResponseException.
    /// </summary>
    public class ResourcesRepository<T> : ResourcesRepository, IResourcesRepository<T>
    {
        public ResourcesRepository(IWebApiRequester webApiRequester) : base(webApiRequester) { }

        /// <summary>
        /// oDataFilter is the OData filter expression, sent as $filter: "AccountID eq 3 or AccountID eq 7".
        /// </summary>
        public IEnumerable<T> GetMany(string resourceEndpoint, string oDataFilter = null)
        {
            return GetMany<T>(resourceEndpoint, null, oDataFilter == null ? null : new { filter = oDataFilter });
        }
    }
}
