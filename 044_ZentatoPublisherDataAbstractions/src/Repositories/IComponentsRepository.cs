using Zentato.Publisher.Model.Components.Entities;
using Zentato.Publisher.Model.Publications.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zentato.Publisher.Data.Abstractions.Repositories
{
    /// <summary>
    /// <para>Provides methods for components-related operations.</para>
    /// </summary>
    public interface IComponentsRepository
    {
        /// <summary>
        /// <para>Gets a list with the components in the system to validate the user.</para>
        /// </summary>
        /// <returns>A result of the operation with a object as a result.</returns>
        Task<IEnumerable<Component>?> GetComponentsAsync();

        /// <summary>
        /// <para>Gets the component details related to the product.</para>
        /// </summary>
        /// <param name="serialNumber">License serial number.</param>
        /// <param name="productId">Product identifier.</param>
        Task<ProductRelatedComponent?> GetComponentAsync(string serialNumber, int productId);

        /// <summary>
        /// <para>Gets information aboute a component.</para>
        /// </summary>
        /// <param name="componentId">Component identifier included on the request.</param>
        /// <returns>A result of the operation with a object as a result.</returns>
        Task<Component?> GetComponentAsync(int componentId);

        /// <summary>
        /// <para>Gets a component's type.</para>
        /// </summary>
        /// <param name="componentId">Component identifier included on the request.</param>
        /// <returns>A result of the operation with a object as a result.</returns>
        Task<ComponentType?> GetComponentTypeAsync(int componentId);

        /// <summary>
        /// <para>Gets a list of the componentes that are compatible with a publication.</para>
        /// </summary>
        /// <param name="publicationId">Publicationin identifier included on the request.</param>
        /// <returns>A result of the operation with a object as a result.</returns>
        Task<List<PublicationsComponentsCompatibilities>?> GetCompatibleComponentsAsync(int publicationId);
    }
}
