using System.Threading.Tasks;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Application.Exceptions;
using Zentato.Publisher.Data.Abstractions.Repositories;
using Zentato.Publisher.Model.Components.Entities;
using Zentato.Publisher.Model.Exceptions;

namespace Zentato.Publisher.Application.Services
{
    internal sealed class ComponentTypesService : IComponentTypesService
    {
        private readonly IComponentTypesRepository _componentTypesRepository;

        public ComponentTypesService(IComponentTypesRepository componentTypesRepository)
        {
            _componentTypesRepository = componentTypesRepository;
        }

        public async Task<ComponentType> GetComponentTypeAsync(int componentId, string serialNumber)
        {
            var response = await _componentTypesRepository.GetComponentTypeAsync(componentId, serialNumber);

            return response == null ? throw new CustomException(nameof(ComponentTypeErrors.ComponentTypeNotFound)) : new ComponentType(response);
        }
    }
}
