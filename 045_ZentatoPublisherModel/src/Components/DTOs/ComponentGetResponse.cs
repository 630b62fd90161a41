/*
 * Component read result whose type appears both as a nested object and as ComponentTypeId; nothing
 * here keeps the two in agreement.
 */
namespace Zentato.Publisher.Model.Components.DTOs
{
    public class ComponentGetResponse
    {
        public string Name { get; set; }
        public string FriendlyName { get; set; }
        public int ComponentId { get; set; }
        public ComponentTypeGetResponse ComponentTypeGetResponse { get; set; }
        public int ComponentTypeId { get; set; }
    }
}
