using Zentato.Publisher.Model.Updates.DTOs;
using System.Threading.Tasks;

namespace Zentato.Publisher.Data.Abstractions.Repositories
{
    /// <summary>
    /// <para>Provides methods for updates-related operations.</para>
    /// </summary>
    public interface IUpdatesRepository
    {
        /// <summary>
        /// <para>Gets information about the Publisher updates.</para>
        /// </summary>
        /// <returns>A result of the operation with a object as a result.</returns>
        Task<UpdatesGetResponse?> GetUpdateAsync(string version, string applicationName);
    }
}
