/*
 * Declares asynchronous update authentication for a serial number, returning the outcome as an
 * OperationResult.
 */
using System.Threading.Tasks;
using SelroLin.Model.Results.Entities;

namespace SelroLin.Data.Abstractions.Repositories
{
    public interface IValidationRepository
    {
        Task<OperationResult> PostUpdateAuthenticateAsync(string serialNumber);
    }
}
