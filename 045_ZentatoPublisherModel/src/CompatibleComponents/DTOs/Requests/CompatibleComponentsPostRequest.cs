/*
 * Body for creating one compatibility record: a required publication id, an optional compatible
 * component id and a version string. The values are given directly or copied from a
 * PublicationsComponentsCompatibilities entity.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Zentato.Publisher.Model.Publications.Entities;
namespace Zentato.Publisher.Model.CompatibleComponents.DTOs.Requests
{
    public class CompatibleComponentsPostRequest
    {
        public int PublicationId { get; private set; }

        public int? CompatibleComponentId { get; private set; }

        public string CompatibilityVersion { get; private set; }

        public CompatibleComponentsPostRequest(
            int publicationId,
            int? compatibleComponentId,
            string compatibilityVersion
        )
        {
            PublicationId = publicationId;
            CompatibleComponentId = compatibleComponentId;
            CompatibilityVersion = compatibilityVersion;
        }

        /// <summary>
        /// Delegates to the main constructor with the entity's three fields; a null argument throws
        /// NullReferenceException before any property is set.
        /// </summary>
        public CompatibleComponentsPostRequest(PublicationsComponentsCompatibilities publicationsComponentsCompatibilities)
            :this(
                 publicationsComponentsCompatibilities.PublicationId,
                 publicationsComponentsCompatibilities.CompatibleComponentId,
                 publicationsComponentsCompatibilities.CompatibilityVersion)
        { }
    }
}
