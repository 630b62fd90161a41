/*
 * Plugin entity built either from raw values or from a ProductPluginGetResponse; its values do not
 * change after construction.
 */
using SelroLin.Model.Plugins.DTOs;

namespace SelroLin.Model.Plugins.Entities
{
    public class SystemPlugin
    {
        public int? Id { get; private set; }

        public int UseRightProductId { get; private set; }

        public string UseRightErpCode { get; private set; }

        public SystemPlugin(int? id, int useRightProductId, string useRightErpCode)
        {
            Id = id;
            UseRightProductId = useRightProductId;
            UseRightErpCode = useRightErpCode;
        }

        /// <summary>
        /// From a response, the int Id converts implicitly to int?, and the plugin product ID and
        /// ERP code become the use-right fields.
        /// </summary>
        public SystemPlugin(ProductPluginGetResponse productPluginGetResponse) : this(productPluginGetResponse.Id,
            productPluginGetResponse.PluginProductId, productPluginGetResponse.PluginProductErpCode)
        { }
    }
}
