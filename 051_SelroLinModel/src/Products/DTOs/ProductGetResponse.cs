/*
 * Mutable product record whose PublicationLinkedToLibrary and ProductType are nullable.
 * LicenseProduct maps a null flag to false but keeps a null type.
 */
using SelroLin.Model.Licenses.Enums;

namespace SelroLin.Model.Products.DTOs
{
    public class ProductGetResponse
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public bool Active { get; set; }

        public string Library { get; set; }

        public string ErpCode { get; set; }
        public bool? PublicationLinkedToLibrary { get; set; }

        public ProductType? ProductType { get; set; }

        public int ProductGroupId { get; set; }
    }
}
