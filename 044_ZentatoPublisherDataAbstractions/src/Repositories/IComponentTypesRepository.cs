/*
 * Defines an async lookup of a component type response by component id.
 */
using Zentato.Publisher.Model.Components.DTOs.Responses;
using System.Threading.Tasks;

namespace Zentato.Publisher.Data.Abstractions.Repositories
{
    public interface IComponentTypesRepository
    {
        /// <summary>
        /// Callers may omit serialNumber, which then defaults to null.
        /// </summary>
        Task<ComponentTypeGetResponse> GetComponentTypeAsync(int componentId, string serialNumber = null);
    }
}
