using System;
using System.Threading.Tasks;

namespace Zentato.Network.Abstractions.Http.Interfaces.Policies
{
    /// <summary>
    /// Stops calls for a while after failures.
    /// </summary>
    public interface ICircuitBreakerPolicy
    {
        Task<T> ExecuteAsync<T>(Func<Task<T>> action);
    }
}
