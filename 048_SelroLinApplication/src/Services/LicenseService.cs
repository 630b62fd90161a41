/*
 * Thin license service: the validation lookup goes straight to the license repository, and the
 * last-update stamp for the configured serial number goes to the products repository. The stamp is
 * skipped when no serial number is set, and any failure while sending it is swallowed, so it never
 * interrupts the update.
 */
using SelroLin.Application.Abstractions.Services;
using SelroLin.Data.Abstractions;
using SelroLin.Data.Abstractions.Repositories;
using SelroLin.Model.Commom.Entities;
using SelroLin.Model.Licenses.Entities;
using System.Threading.Tasks;

namespace SelroLin.Application.Services
{
    internal sealed class LicenseService : ILicenseService
    {        
        private readonly ILicenseRepository _licenseRepository;
        private readonly IProductsRepository _productsRepository;
        private readonly UpdateConfig _updateConfig;

        public LicenseService(ILicenseRepository licenseRepository, IProductsRepository productsRepository, UpdateConfig updateConfig)
        {
            _licenseRepository = licenseRepository;
            _productsRepository = productsRepository;
            _updateConfig = updateConfig;
        }

        public async Task<LicenseValidation> GetLicenseValidationAsync(string serialNumber, string productCode, string libraryId)
        {
            return await _licenseRepository.GetLicenseValidationAsync(serialNumber, productCode, libraryId);
        }

        public async Task PutLicenseLastUpdateAsync()
        {
            if(string.IsNullOrEmpty(_updateConfig.SerialNumber)) return;
            try
            {
                await _productsRepository.PutLicenseLastUpdateAsync(_updateConfig.SerialNumber);
            }
            catch (System.Exception) { }
        }
    }
}
