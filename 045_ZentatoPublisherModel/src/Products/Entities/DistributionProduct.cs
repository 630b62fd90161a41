/*
 * Adds nothing to BaseProduct; it forwards all five values and serves as LicenseProduct's base.
 */
namespace Zentato.Publisher.Model.Products.Entities
{
    public class DistributionProduct : BaseProduct
    {
        public DistributionProduct(int id, string name, bool active, string library, string erpCode) : base(id, name, active, library, erpCode)
        { }
    }
}
