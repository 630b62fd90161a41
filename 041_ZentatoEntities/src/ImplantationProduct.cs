/*
 * A product kind whose constructor stores ProductGroupType.Implantation as its group; it adds no
 * fields.
 */
using Zentato.Entities.Enums;

namespace Zentato.Entities
{
    public class ImplantationProduct : BaseProduct
    {
        public ImplantationProduct()
        {
            ProductGroupId = (int)ProductGroupType.Implantation;
        }
    }
}
