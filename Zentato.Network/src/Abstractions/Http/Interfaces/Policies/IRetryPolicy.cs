using System;
using System.Threading.Tasks;

namespace Zentato.Network.Abstractions.Http.Interfaces.Policies
{
    /// <summary>
    /// Runs a call again while its result asks for it.
    /// </summary>
    public interface IRetryPolicy<T>
    {
        Task<T> ExecuteAsync(Func<Task<T>> action);
    }
}
