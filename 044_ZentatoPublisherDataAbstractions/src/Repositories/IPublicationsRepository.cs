using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.Model.Components.Entities;
using Zentato.Publisher.Model.Products.Entities;
using Zentato.Publisher.Model.Publications.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zentato.Publisher.Data.Abstractions.Repositories
{
    /// <summary>
    /// <para>Provides methods for publications-related operations.</para>
    /// </summary>
    public interface IPublicationsRepository
    {
        /// <summary>
        /// <para>Gets the publication request by id.</para>
        /// </summary>
        /// <param name="publicationId">Publicationin identifier included on the request.</param>
        /// <returns>A result of the operation with a object as a result.</returns>
        Task<Publication?> GetPublicationAsync(int publicationId);

        /// <summary>
        /// <para>Gets the total publications processed in the current year.</para>
        /// </summary>
        /// <param name="comonentId">Component identifier included on the request.</param>
        /// <param name="year">Currente year.</param>
        /// <returns>A result of the operation with an int as a result.</returns>
        Task<int> GetPublicationsCountByYearAsync(int comonentId, int year);

        /// <summary>
        /// <para>Gets a list of publications active.</para>
        /// </summary>
        /// <param name="componentId">Component identifier included on the request.</param>
        /// <returns>A result of the operation with a object as a result.</returns>
        Task<List<Publication>?> GetActivePublicationsAsync(int componentId);

        /// <summary>
        /// <para>Returns if there is a valid publication for all products in its active version.</para>
        /// </summary>
        /// <param name="publicationId">Publicationin identifier included on the request.</param>
        /// <returns>A result of the operation with a true if there is existing publication valid.</returns>
        Task<bool> IsPublicationActiveForAllAsync(int publicationId);

        /// <summary>
        /// <para>Gets the required data to read the plugins (system component type) from the config files stored in Azure.</para>
        /// </summary>        
        /// <param name="serialNumber">License serial number.</param>
        /// <param name="componentId">Component identifier included on the request.</param>
        /// <param name="productId">Product identifier included on the request.</param>
        Task<List<ProductUseRight>?> GetSystemPluginsAsync(string serialNumber, int componentId, int productId);

        /// <summary>
        /// <para>Obtem os componetes de uma licenca, por ProductId.</para>
        /// </summary>
        /// <param name="serialNumber">Licens serial number.</param>
        /// <param name="productId">Product identifier.</param>
        Task<ProductRelatedComponent?> GetProductRelatedComponentByProductIdAsync(string serialNumber, int productId);

        /// <summary>
        /// <para>Gets a config file content that is stored on Azure.</para>
        /// </summary>
        Task<string?> GetConfigContentAsync();

        /// <summary>
        /// <para>Puts a publication.</para>
        /// </summary>
        /// <param name="serialNumber">License serial number.</param>
        /// <param name="componentId">Componen identifier included on the request.</param>
        /// <param name="publicationId">Publication identifier requested.</param>
        /// <param name="publication">Publication object.</param>
        /// <returns>A awaitable task.</returns>
        Task<int> PutPublicationAsync(string serialNumber, int componentId, int publicationId, Publication publication);

        /// <summary>
        /// <para>Posts a new publication.</para>
        /// </summary>
        /// <param name="serialNumber">License serial number.</param>
        /// <param name="componentId">Componen identifier included on the request.</param>
        /// <param name="publication">Publication object.</param>
        /// <returns>A awaitable task.</returns>
        Task<int> PostPublicationAsync(string serialNumber, int componentId, Publication publication);

        /// <summary>
        /// <para>Updates the size in bytes of the publication's file related to the corresponding version.</para>
        /// </summary>
        /// <param name="publicationId">Publicationin identifier included on the request.</param>
        /// <param name="serialNumber">License serial number.</param>
        /// <param name="componentId">Component identifier included on the request.</param>
        Task PostPublicationServerAsync(int publicationId, string serialNumber, int componentId);

        /// <summary>
        /// <para>Include a list of logs for the current publication.</para>
        /// </summary>
        /// <param name="logs">Logs to be logged.</param>
        Task PostPublicationLogsAsync(List<PublicationLog> logs);

        /// <summary>
        /// <para>Deletes an invalid publication.</para>
        /// </summary>
        /// <param name="serialNumber">License serial number.</param>
        /// <param name="componentId">Componen identifier included on the request.</param>
        /// <param name="publicationId">Generated publicaition identifier.</param>
        /// <returns>A awaitable task.</returns>
        Task DeleteInvalidPublicationAsync(string serialNumber, int componentId, int publicationId);

        /// <summary>
        /// <para>Posts a new compatibility order.</para>
        /// </summary>
        /// <param name="serialNumber">License serial number.</param>
        /// <param name="componentId">Componen identifier included on the request.</param>
        /// <param name="publicationsComponentsCompatibilities">Compatibility object.</param>
        /// <returns>A awaitable task.</returns>
        Task PostCompatibleComponentsAsync(string serialNumber, int componentId, PublicationsComponentsCompatibilities publicationsComponentsCompatibilities);

        /// <summary>
        /// <para>Posts a new library associated to a publication.</para>
        /// </summary>
        /// <param name="library">Publication library object.</param>
        /// <returns>A awaitable task.</returns>
        Task PostPublicationsLibrariesAsync(PublicationLibrary library);
    }
}
