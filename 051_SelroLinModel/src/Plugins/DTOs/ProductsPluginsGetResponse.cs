/*
 * Wrapper whose single property holds a set of product-plugin links.
 */
using System.Collections.Generic;

namespace SelroLin.Model.Plugins.DTOs
{
    public class ProductsPluginsGetResponse
    {
        public IEnumerable<ProductPluginGetResponse> ProductsPlugins { get; set; }
    }
}
