/*
 * Lookup result for a component type, or an error carried in ComponentTypeErrors; all values
 * default to null.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Zentato.Publisher.Model.Exceptions;

namespace Zentato.Publisher.Model.Components.DTOs.Responses
{
    public class ComponentTypeGetResponse
    {
        public ComponentTypeErrors? ComponentTypeErrors { get; private set; }

        /// <summary>
        /// ComponentType's constructor that takes this response casts this value and
        /// MaxPublications to int, so both must be set whenever that constructor is used.
        /// </summary>
        public int? ComponentTypeId { get; private set; }

        public string Name { get; private set; }

        public int? MaxPublications { get; private set; }

        public ComponentTypeGetResponse(
            ComponentTypeErrors? componentTypeErrors = default,
            int? componentTypeId = default,
            string name = default,
            int? maxPublications = default
        )
        {
            this.ComponentTypeErrors = componentTypeErrors;
            this.ComponentTypeId = componentTypeId;
            this.Name = name;
            this.MaxPublications = maxPublications;
        }
    }
}
