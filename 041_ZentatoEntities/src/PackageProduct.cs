using Zentato.Entities.Enums;

namespace Zentato.Entities
{
    public class PackageProduct : BaseProduct
    {
        /// <summary>
        /// Packages always start with the Package group and the SymezaSoftwares company.
        /// CompanyId can still be changed afterwards.
        /// </summary>
        public PackageProduct()
        {
            ProductGroupId = (int)ProductGroupType.Package;
            CompanyId = (int)eCompany.SymezaSoftwares;
        }
    }
}
