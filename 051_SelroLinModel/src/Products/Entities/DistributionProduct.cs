/*
 * Adds no members to BaseProduct; it only forwards constructor arguments and serves as
 * LicenseProduct's base.
 */
namespace SelroLin.Model.Products.Entities
{
    public class DistributionProduct : BaseProduct
    {
        public DistributionProduct(int id, string name, bool active, string library, string erpCode) : base(id, name, active, library, erpCode) { }
    }
}
