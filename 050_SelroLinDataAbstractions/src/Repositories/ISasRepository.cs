/*
 * Declares an asynchronous request for a shared access signature granting read access to a named
 * container for a serial number.
 */
using System.Threading.Tasks;
using SelroLin.Model.SharedAccessSignature.Entities;

namespace SelroLin.Data.Abstractions.Repositories
{
    public interface ISasRepository
    {
        Task<SharedAccessSignature> GetReadContainerTokenAsync(string containerName, string serialNumber);
    }
}
