namespace Zentato.Entities
{
    /// <summary>
    /// Compatibility row of a publication; the compatibility fields come from
    /// PublicationCompatibility (PublicationsComponentsCompatibilitiesConfiguration).
    /// </summary>
    public class PublicationsComponentsCompatibilities : PublicationCompatibility
    {
        public int CompatibilityId { get; set; }
        public int PublicationId { get; set; }
        public virtual Publication Publication { get; set; }
        public virtual Component Component { get; set; }
        public virtual ComponentType ComponentType { get; set; }
    }
}
