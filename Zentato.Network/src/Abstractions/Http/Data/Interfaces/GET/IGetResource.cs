using Zentato.Network.Abstractions.Http.Data.Interfaces.Common;

namespace Zentato.Network.Abstractions.Http.Data.Interfaces.GET
{
    /// <summary>
    /// A request that reads: Method is GET and Content is null.
    /// </summary>
    public interface IGetResource : IResource
    {
    }
}
