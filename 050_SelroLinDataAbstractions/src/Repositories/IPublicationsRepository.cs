/*
 * Declares asynchronous publication calls: package items are fetched by serial number, system
 * plugins by product id, and servers and component types by a numeric id plus serial number.
 * Update records and hardware information are posted back.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using SelroLin.Model.Plugins.Entities;
using SelroLin.Model.Server.DTOs;
using SelroLin.Model.ComponentTypes.DTOs;
using SelroLin.Model.Updates.Entities;
using SelroLin.Model.Updates.DTOs;
using SelroLin.Model.HardwareInformation.Entities;
using SelroLin.Model.ApplicationVersionReleases.DTOs.Responses;
using SelroLin.Model.PublicationPackageItems.DTOs.Responses;

namespace SelroLin.Data.Abstractions.Repositories
{
    public interface IPublicationsRepository
    {
        Task<PublicationPackageItemsGetResponse> GetPublicationPackageItemsAsync(string serialNumber);

        Task<List<SystemPlugin>> GetSystemPluginsAsync(int productId);
        
        Task<ServersGetResponse> GetPublicationsServersAsync(int publicationId, string serialNumber);

        Task<ComponentTypeGetResponse> GetComponentTypeAsync(int componentId, string serialNumber);
        
        /// <summary>
        /// The whole list goes out in one call and yields a single response.
        /// </summary>
        Task<UpdatesPostResponse> PostUpdatesAsync(List<Updates> updates);
        
        /// <summary>
        /// Returns no data, so the caller sees only completion or failure.
        /// </summary>
        Task PostHardwareInformationAsync(UserSystem userSystem);
    }
}
