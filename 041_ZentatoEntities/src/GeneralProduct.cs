/*
 * A product kind whose constructor stores ProductGroupType.GeneralProduct as its group. It adds a
 * shipping charge flag and the package depth, height, weight and width as decimals, with no units
 * fixed here.
 */
using Zentato.Entities.Enums;

namespace Zentato.Entities
{
    public class GeneralProduct : BaseProduct
    {
        public GeneralProduct()
        {
            ProductGroupId = (int)ProductGroupType.GeneralProduct;
        }
        public bool ChargeShipping { get; set; }
        public decimal ShippingPackageDepth { get; set; }
        public decimal ShippingPackageHeight { get; set; }
        public decimal ShippingPackageWeight { get; set; }
        public decimal ShippingPackageWidth { get; set; }
    }
}
