/*
 * Looks up the IDs of components of one type through a publications web service. The constructor
 * sets up the shared resources repository that GetComponentsIds sends its filtered request
 * through.
 */
using Symeza.DataAccess.RepositoryBase;
using Symeza.DataAccess.Services;
using Zentato.Entities;
using Zentato.Entities.Enums;
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.Linq;

namespace SelroLin.Components.Repositories
{
    class PublicationsRepository
    {
        ResourcesRepository _resourcesRepository;

        #region Urls of controllers
        /// <summary>
        /// The "publicationsService" app setting wins; the built-in address is used only when that
        /// key is absent.
        /// </summary>
        string _publicationsServiceUrl = ConfigurationManager.AppSettings["publicationsService"] ?? "https://api.publications.example/PublicationsService";
        #endregion

        public PublicationsRepository()
        {
            NetworkCredential credentials = new NetworkCredential("API_USER", "API_PASSWORD");
            var webApiRequester = new WebApiRequester(Symeza.DataAccess.Enums.eMediaType.urlEncoded, credentials, true);
            _resourcesRepository = new ResourcesRepository(webApiRequester);
        }

        public List<int> GetComponentsIds(eComponentType componentType)
        {
            string url = string.Format("{0}/Components", _publicationsServiceUrl);
            // The enum is sent as its integer value, so a type whose value is 3 yields
            // "ComponentTypeId eq 3".
            string filter = string.Format("ComponentTypeId eq {0}", (int)componentType);

            var result = _resourcesRepository.GetMany<Component>(url, null, new { filter });

            // An absent or empty result gives null rather than an empty list, so callers must
            // check for null.
            if (result == null || result.Count() == 0)
            {
                return null;
            }
            else
            {
                return result.Select(c => c.ComponentId).ToList();
            }
        }
    }
}
