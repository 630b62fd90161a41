/*
 * Component subtype with no members of its own. It forwards all five values to Component by name,
 * so its parameter order can differ from the base constructor's.
 */
namespace Zentato.Publisher.Model.Components.Entities
{
    public class GeneralComponent : Component
    {
        public GeneralComponent(string name, string friendlyName, int componentId, ComponentType componentType, int componentTypeId)
            : base(name: name, friendlyName: friendlyName, componentType: componentType, componentId: componentId, componentTypeId: componentTypeId)
        {
        }
    }
}
