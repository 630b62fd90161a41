/*
 * Declares asynchronous deactivation of a serial number's activation code, returning the outcome
 * as an OperationResult.
 */
using System.Threading.Tasks;
using SelroLin.Model.Results.Entities;

namespace SelroLin.Data.Abstractions.Repositories
{
    public interface IDeactivationRepository
    {
        Task<OperationResult> PostDeactivateZentatoAsync(string serialNumber, string activationCode);
    }
}
