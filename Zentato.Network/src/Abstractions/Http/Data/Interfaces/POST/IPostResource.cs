using Zentato.Network.Abstractions.Http.Data.Interfaces.Common;

namespace Zentato.Network.Abstractions.Http.Data.Interfaces.POST
{
    /// <summary>
    /// A request that sends a body (POST or PUT).
    /// </summary>
    public interface IPostResource : IResource
    {
    }
}
