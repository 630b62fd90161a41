using System.Collections.Generic;

namespace Symeza.DataAccess.Interfaces
{
    /// <summary>
    /// A repository of a REST resource (RepositoryBase.ResourcesRepository).
    /// </summary>
    public interface IResourcesRepository
    {
    }

    /// <summary>
    /// A repository of one resource type (RepositoryBase.ResourcesRepository&lt;T&gt;).
    /// </summary>
    public interface IResourcesRepository<T>
    {
        IEnumerable<T> GetMany(string resourceEndpoint, string oDataFilter = null);
    }
}
