/*
 * Links an optional product, with a nullable ProductId, to a plugin product. SystemPlugin copies
 * its plugin fields.
 */
namespace SelroLin.Model.Plugins.DTOs
{
    public class ProductPluginGetResponse
    {
        public int Id { get; set; }

        public int? ProductId { get; set; }

        public int PluginProductId { get; set; }

        public string PluginProductName { get; set; }

        public string PluginProductErpCode { get; set; }
    }
}
