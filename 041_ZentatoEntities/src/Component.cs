namespace Zentato.Entities
{
    /// <summary>
    /// Component of the publications service, of one component type.
    /// </summary>
    public class Component
    {
        public int ComponentId { get; set; }
        public int ComponentTypeId { get; set; }
    }
}
