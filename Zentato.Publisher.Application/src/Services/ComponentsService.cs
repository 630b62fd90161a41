using System.Collections.Generic;
using System.Threading.Tasks;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Application.Exceptions;
using Zentato.Publisher.Data.Abstractions.Repositories;
using Zentato.Publisher.Model.Components.Entities;
using Zentato.Publisher.Model.Exceptions;

namespace Zentato.Publisher.Application.Services
{
    internal sealed class ComponentsService : IComponentsService
    {
        private readonly IComponentsRepository _componentsRepository;

        public ComponentsService(IComponentsRepository componentsRepository)
        {
            _componentsRepository = componentsRepository;
        }

        public async Task<IEnumerable<Component>> GetComponentsAsync()
        {
            return await _componentsRepository.GetComponentsAsync() ?? throw new CustomException(nameof(ComponentsErrors.ComponentsNotFound));
        }

        public async Task<Component> GetComponentByProductIdAsync(string serialNumber, int productId)
        {
            return await _componentsRepository.GetComponentAsync(serialNumber, productId) ?? throw new CustomException(nameof(ComponentsErrors.NoComponentForThisProductId));
        }
    }
}
