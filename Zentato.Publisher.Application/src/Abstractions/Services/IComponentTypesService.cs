using System.Threading.Tasks;
using Zentato.Publisher.Model.Components.Entities;

namespace Zentato.Publisher.Application.Abstractions.Services
{
    public interface IComponentTypesService
    {
        Task<ComponentType> GetComponentTypeAsync(int componentId, string serialNumber);
    }
}
