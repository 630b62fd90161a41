/*
 * Mutable licence product shape. Here PublicationLinkedToLibrary and ProductType are non-nullable,
 * so an unset value reads as false or as the enum's zero value.
 */
using SelroLin.Model.Licenses.Enums;

namespace SelroLin.Model.Products.DTOs
{
    public class LicenseProductGetResponse
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public bool Active { get; set; }

        public string Library { get; set; }

        public string ErpCode { get; set; }

        public bool PublicationLinkedToLibrary { get; set; }

        public ProductType ProductType { get; set; }
    }
}
