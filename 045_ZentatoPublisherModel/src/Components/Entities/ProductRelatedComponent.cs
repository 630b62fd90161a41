/*
 * Another Component subtype that adds no members. It forwards its arguments by name, in the same
 * order as GeneralComponent, which differs from the base constructor's order.
 */
namespace Zentato.Publisher.Model.Components.Entities
{
    public class ProductRelatedComponent : Component
    {
        public ProductRelatedComponent(
            string name,
            string friendlyName,
            int componentId,
            ComponentType componentType,
            int componentTypeId)
        : base(name: name, friendlyName: friendlyName, componentType: componentType, componentId: componentId, componentTypeId: componentTypeId)
        {
        }
    }
}
