/*
 * Immutable result of one compatibility lookup. Every constructor argument defaults to null, so an
 * error response can carry only ComponentErrors, while a success fills the id, publication,
 * component, version and type fields. This type has no Json attributes, unlike the collection and
 * post responses, so its null properties are written out rather than omitted, and under Json.NET
 * defaults ComponentErrors is written as a number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Zentato.Publisher.Model.Exceptions;

namespace Zentato.Publisher.Model.CompatibleComponents.DTOs.Responses
{
    public sealed class CompatibleComponentGetResponse
    {
        public ComponentsErrors? ComponentErrors { get; private set; }

        public int? CompatibilityId { get; private set; }

        public int? PublicationId { get; private set; }

        public int? CompatibleComponentId { get; private set; }

        public string CompatibilityVersion { get; private set; }

        public int? CompatibleComponentTypeId { get; private set; }

        public CompatibleComponentGetResponse(
            ComponentsErrors? componentErrors = default,
            int? compatibilityId = default,
            int? publicationId = default,
            int? compatibleComponentId = default,
            string compatibilityVersion = default,
            int? compatibleComponentTypeId = default
        )
        {
            ComponentErrors = componentErrors;
            CompatibilityId = compatibilityId;
            PublicationId = publicationId;
            CompatibleComponentId = compatibleComponentId;
            CompatibilityVersion = compatibilityVersion;
            CompatibleComponentTypeId = compatibleComponentTypeId;
        }
    }
}
