/*
 * Declares an asynchronous lookup of an application version release by version string and
 * application name.
 */
using System.Threading.Tasks;
using SelroLin.Model.ApplicationVersionReleases.DTOs.Responses;

namespace SelroLin.Data.Abstractions.Repositories
{
    public interface IUpdatesRepository
    {
        Task<ApplicationVersionGetResponse> GetUpdateAsync(string version, string applicationName);
    }
}
