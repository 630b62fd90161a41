using SelroLin.Model.Commom.Entities;
using SelroLin.Model.Results.Entities;

namespace SelroLin.Application.Abstractions.Services
{
    /// <summary>
    /// The update authentication and the licence check (ValidationService).
    /// </summary>
    public interface IValidationService
    {
        Task<OperationResult> ValidateUpdateAuthenticationAsync(string serialNumber);
        Task IsValidZentatoAsync(UpdateConfig updateConfig);
    }
}
