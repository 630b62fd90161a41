using System.Threading.Tasks;
using Zentato.Publisher.Model.Products.Entities;

namespace Zentato.Publisher.Application.Abstractions.Services
{
    public interface IProductsService
    {
        /// <summary>The licence product of a library: the one with productId when it is given.</summary>
        Task<LicenseProduct> GetLicenseProductAsync(string libraryId, int? productId);
    }
}
