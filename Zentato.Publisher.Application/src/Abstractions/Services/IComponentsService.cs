using System.Collections.Generic;
using System.Threading.Tasks;
using Zentato.Publisher.Model.Components.Entities;

namespace Zentato.Publisher.Application.Abstractions.Services
{
    public interface IComponentsService
    {
        Task<IEnumerable<Component>> GetComponentsAsync();

        Task<Component> GetComponentByProductIdAsync(string serialNumber, int productId);
    }
}
