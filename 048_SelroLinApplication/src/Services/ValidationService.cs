/*
 * Checks update access and license state, delegating lookups to a repository and the license
 * service and disabling the product or plugins through the deactivation service when the license
 * response asks for it. ValidateUpdateAuthenticationAsync posts the serial number and hands the
 * repository result to ValidateResponse from BaseService. IsValidZentatoAsync needs serial number,
 * product key and system id from the shared update configuration before it asks for license
 * validation.
 */
using Polly;
using SelroLin.Application.Abstractions.Services;
using SelroLin.Application.Resources;
using SelroLin.Data.Abstractions.Repositories;
using SelroLin.Model.Commom.Entities;
using SelroLin.Model.Results.Entities;

namespace SelroLin.Application.Services;

internal sealed class ValidationService(
    IValidationRepository validationRepository,
    ILicenseService licenseService,
    IDeactivationService deactivationService)
    : BaseService, IValidationService
{
    private readonly IValidationRepository _validationRepository = validationRepository;
    private readonly ILicenseService _licenseService = licenseService;
    private readonly IDeactivationService _deactivationService = deactivationService;

    /// <inheritdoc />
    public async Task<OperationResult> ValidateUpdateAuthenticationAsync(string serialNumber)
    {
        var authentication = await _validationRepository.PostUpdateAuthenticateAsync(serialNumber);

        return ValidateResponse(authentication);
    }

    /// <inheritdoc />
    public async Task IsValidZentatoAsync(UpdateConfig updateConfig)
    {
        // Empty strings fail this check as well as nulls, and nothing is requested from the
        // license service.
        if (string.IsNullOrEmpty(updateConfig.SerialNumber) || string.IsNullOrEmpty(updateConfig.ProductKey) || string.IsNullOrEmpty(updateConfig.SystemId))
        {
            throw new ArgumentNullException("Serial number, product code and library id must be provided");
        }

        try
        {
            var response = await _licenseService.GetLicenseValidationAsync(updateConfig.SerialNumber, updateConfig.ProductKey, updateConfig.SystemId);

            // A failed license does not end the method; the plugin handling below still runs.
            if (response.Response is not Model.Licenses.Enums.LicenseResponse.Success)
            {
                Serilog.Log.Error("License validation failed: {response}", response.Response);

                // Only a response flagged for deactivation disables the product; other failures
                // are only logged.
                if (response.Deactivate)
                {
                    await _deactivationService.DeactivateZentatoAsync();
                }
            }

            // A non-empty list is passed to the deactivation service; a null list with the flag
            // set calls the no-argument overload; an empty list does nothing.
            if (response.PluginGetResponse.ValidPluginsIds is not null && response.PluginGetResponse.ValidPluginsIds.Any())
            {
                await _deactivationService.DeactivatePluginsAsync(response.PluginGetResponse.ValidPluginsIds.ToList());
            }
            else if (response.PluginGetResponse.ValidPluginsIds is null && response.PluginGetResponse.DeactivatePlugins)
            {
                await _deactivationService.DeactivatePluginsAsync();
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "Error checking if Zentato is valid");

            // Rethrows after logging, keeping the original stack trace, so callers still see
            // license or deactivation failures.
            throw;
        }
    }
}
