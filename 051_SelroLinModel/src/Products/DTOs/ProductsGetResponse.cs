/*
 * Sealed wrapper whose single property holds a set of product records.
 */
using System.Collections.Generic;

namespace SelroLin.Model.Products.DTOs
{
    public sealed class ProductsGetResponse
    {
        public IEnumerable<ProductGetResponse> Products { get; set; }
    }
}
