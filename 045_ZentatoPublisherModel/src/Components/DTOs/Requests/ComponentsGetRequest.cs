/*
 * Search filter for components. Every criterion is optional and defaults to null, and the public
 * setters let callers change criteria after construction.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Zentato.Publisher.Model.Components.DTOs.Requests
{
    public class ComponentsGetRequest
    {
        public int? ComponentId { get; set; }

        public string Name { get; set; }

        public string FriendlyName { get; set; }

        public int? ComponentTypeId { get; set; }

        public int? ProductId { get; set; }

        public int? BackupPublicationId { get; set; }

        /// <summary>
        /// Example: new ComponentsGetRequest(productId: 3) leaves every other filter null, so only
        /// the product id is specified. Named arguments avoid mixing up the three adjacent nullable
        /// ints.
        /// </summary>
        public ComponentsGetRequest(
            int? componentId = default,
            string name = default,
            string friendlyName = default,
            int? componentTypeId = default,
            int? productId = default,
            int? backupPublicationId = default
        )
        {
            ComponentId = componentId;
            Name = name;
            FriendlyName = friendlyName;
            ComponentTypeId = componentTypeId;
            ProductId= productId;
            BackupPublicationId = backupPublicationId;
        }
    }
}
