/*
 * Wrapper for a product list; Products is null until assigned, so callers should check it before
 * enumerating.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Zentato.Publisher.Model.Exceptions;
using System.Collections.Generic;

namespace Zentato.Publisher.Model.Products.DTOs
{
    public class ProductsGetResponse
    {
        public IEnumerable<ProductGetResponse> Products { get; set; }
    }
}
