/*
 * Component type read result, carrying a name and a MaxPublications count.
 */
namespace Zentato.Publisher.Model.Components.DTOs
{
    public class ComponentTypeGetResponse
    {
        public int ComponentTypeId { get; set; }
        public string Name { get; set; }
        public int MaxPublications { get; set; }
    }
}
