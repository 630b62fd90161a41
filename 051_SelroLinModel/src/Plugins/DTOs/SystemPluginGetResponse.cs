/*
 * Mutable shape of a system plugin: an ID plus a use-right product ID and ERP code.
 */
namespace SelroLin.Model.Plugins.DTOs
{
    public class SystemPluginGetResponse
    {
        public int Id { get; set; }

        public int UseRightProductId { get; set; }

        public string UseRightErpCode { get; set; }
    }
}
