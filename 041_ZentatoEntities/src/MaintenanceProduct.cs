/*
 * A product kind whose constructor stores ProductGroupType.Maintenance as its group; it adds no
 * fields.
 */
using Zentato.Entities.Enums;

namespace Zentato.Entities
{
    public class MaintenanceProduct : BaseProduct
    {
        public MaintenanceProduct()
        {
            ProductGroupId = (int)ProductGroupType.Maintenance;
        }
    }
}
