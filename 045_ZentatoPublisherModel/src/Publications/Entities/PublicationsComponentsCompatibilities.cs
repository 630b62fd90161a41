/*
 * Entity for a publication's compatibility with another component; it stays settable after
 * creation and can be built from a CompatibleComponentGetResponse.
 */
using Zentato.Publisher.Model.CompatibleComponents.DTOs.Responses;

namespace Zentato.Publisher.Model.Publications.Entities
{
    public class PublicationsComponentsCompatibilities
    {
        public string CompatibilityVersion { get; set; }

        public int? CompatibleComponentId { get; set; }

        public int PublicationId { get; set; }

        public PublicationsComponentsCompatibilities(int? compatibleComponentId, string compatibilityVersion, int publicationId)
        {
            CompatibleComponentId = compatibleComponentId;
            CompatibilityVersion = compatibilityVersion;
            PublicationId = publicationId;
        }

        /// <summary>
        /// Copies the compatible component id and version as given, nulls included, but calls
        /// .Value on PublicationId, so a response without one throws InvalidOperationException.
        /// </summary>
        public PublicationsComponentsCompatibilities(CompatibleComponentGetResponse compatibleComponentGetResponse) : this(
            compatibleComponentId: compatibleComponentGetResponse.CompatibleComponentId,
            compatibilityVersion: compatibleComponentGetResponse.CompatibilityVersion,
            publicationId: compatibleComponentGetResponse.PublicationId.Value)
        { }
    }
}
