/*
 * Root of the product hierarchy, holding the ID, name, active flag, library and ERP code, all
 * fixed by the constructor. DistributionProduct and LicenseProduct extend it.
 */
namespace SelroLin.Model.Products.Entities
{
    public class BaseProduct
    {
        public int Id { get; }
        public string Name { get; }
        public bool Active { get; }
        public string Library { get; }
        public string ErpCode { get; }

        public BaseProduct(int id, string name, bool active, string library, string erpCode)
        {
            Id = id;
            Name = name;
            Active = active;
            Library = library;
            ErpCode = erpCode;
        }
    }
}
