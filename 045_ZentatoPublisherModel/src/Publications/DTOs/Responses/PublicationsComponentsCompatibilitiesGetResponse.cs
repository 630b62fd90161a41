/*
 * Plain settable shape for one publication-component compatibility; CompatibleComponentId may be
 * null, while PublicationId, an int, always has a value.
 */
namespace Zentato.Publisher.Model.Publications.DTOs.Responses
{
    public class PublicationsComponentsCompatibilitiesGetResponse
    {
        public string CompatibilityVersion { get; set; }

        public int? CompatibleComponentId { get; set; }

        public int PublicationId { get; set; }
    }
}
