/*
 * Compatibility row for a publication; CompatibleComponentId is nullable, so a row may carry no
 * component.
 */
namespace Zentato.Publisher.Model.Publications.DTOs
{
    public class PublicationsComponentsCompatibilitiesGetResponse
    {
        public string CompatibilityVersion { get; set; }
        public int? CompatibleComponentId { get; set; }
        public int PublicationId { get; set; }
    }
}
