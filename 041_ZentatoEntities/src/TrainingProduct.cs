using Zentato.Entities.Enums;

namespace Zentato.Entities
{
    /// <summary>
    /// Product whose group is fixed as Training in the constructor.
    /// </summary>
    public class TrainingProduct : BaseProduct
    {
        public TrainingProduct()
        {
            ProductGroupId = (int)ProductGroupType.Training;
        }
    }
}
