/*
 * Product with licence details, built either from raw values or from a ProductGetResponse. The
 * response-based constructor delegates to the value-based one after resolving the nullable flag.
 */
using SelroLin.Model.Licenses.Enums;
using SelroLin.Model.Products.DTOs;

namespace SelroLin.Model.Products.Entities
{
    public class LicenseProduct : DistributionProduct
    {
        public bool WildCardProduct { get; }
        public bool PublicationLinkedToLibrary { get; }
        public ProductType? ProductType { get; }

        public LicenseProduct(int id, string name, bool active, string library, string erpCode,
            bool publicationLinkedToLibrary, ProductType? productType) : base(id, name, active, library, erpCode)
        {
            PublicationLinkedToLibrary = publicationLinkedToLibrary;
            ProductType = productType;
        }

        /// <summary>
        /// GetValueOrDefault turns a null PublicationLinkedToLibrary into false, while a null
        /// ProductType passes through unchanged. The other five values are copied as given.
        /// </summary>
        public LicenseProduct(ProductGetResponse productGetResponse) : this(productGetResponse.Id, productGetResponse.Name, productGetResponse.Active,
            productGetResponse.Library,productGetResponse.ErpCode, productGetResponse.PublicationLinkedToLibrary.GetValueOrDefault(),
            productGetResponse.ProductType)
        { }
    }
}
