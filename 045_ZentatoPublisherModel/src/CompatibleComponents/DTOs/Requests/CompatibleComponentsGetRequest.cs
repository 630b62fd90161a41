/*
 * Filter for compatibility lookups. Both ids default to null, so new
 * CompatibleComponentsGetRequest() sets neither, and either id may be given alone.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Zentato.Publisher.Model.CompatibleComponents.DTOs.Requests
{
    public class CompatibleComponentsGetRequest
    {
        public int? PublicationId { get; }

        public int? CompatibleComponentId { get; }

        public CompatibleComponentsGetRequest(
            int? publicationId = default,
            int? compatibleComponentId = default
        )
        {
            PublicationId = publicationId;
            CompatibleComponentId = compatibleComponentId;
        }
    }
}
