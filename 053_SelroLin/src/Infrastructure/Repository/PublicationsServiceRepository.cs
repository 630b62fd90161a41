using SelroLin.Infrastructure.DomainEntities;
using SelroLin.Infrastructure.DTOs;
using SelroLin.Infrastructure.Extensions;
using SelroLin.Model.Updates.Entities;
using Symeza.DataAccess.RepositoryBase;
using Symeza.DataAccess.Services;
using System.Collections.Generic;
using System.Linq;
using Zentato.Entities;

namespace SelroLin.Infrastructure.Repository
{
    /// <summary>
    /// The publications service (AppInfo.PublicationsServiceUri) as the updater reads it: the
    /// publications of a serial number, their servers, component types, the product's component,
    /// the updater's own newer version, and the installed versions it is told of. Reads give null
    /// on failure.
    /// </summary>
    public class PublicationsServiceRepository : ResourcesRepository
    {
        private readonly string _url;

        public PublicationsServiceRepository(WebApiRequester webApiRequester, string url) : base(webApiRequester)
        {
            _url = url;
        }

        public List<PublicationPackageItem> GetPublicationsPackage(string serialNumber)
        {
            try
            {
                return GetMany<PublicationPackageItem>($"{_url}/PublicationsPackages", data: new { serialNumber }).ToList();
            }
            catch { return null; }
        }

        public void PostUpdates(List<Updates> updates)
        {
            Post($"{_url}/Updates", updates).EnsureSuccessStatusCode();
        }

        public ProductRelatedComponent GetProductRelatedComponentByProductId(int productId)
        {
            try
            {
                return GetMany<ProductRelatedComponent>($"{_url}/ProductRelatedComponents", data: new { productId }).FirstOrDefault();
            }
            catch { return null; }
        }

        public ComponentType GetComponentType(int componentId)
        {
            try
            {
                return Get<ComponentType>($"{_url}/Components/{componentId}/ComponentType");
            }
            catch { return null; }
        }

        public List<Server> GetPublicationServers(int publicationId)
        {
            try
            {
                return GetMany<Server>($"{_url}/Publications/{publicationId}/Servers").ToList();
            }
            catch { return null; }
        }

        public ApplicationUpdates GetSelroLinVersion(string version, string applicationName, string serialNumber)
        {
            try
            {
                return Get<ApplicationUpdatesGetResponse>($"{_url}/Applications/{applicationName}/Updates", new { version, serialNumber }).MapToEntity();
            }
            catch { return null; }
        }
    }
}
