/*
 * Carries the JSON answer to a component type query, holding either an error code or a component
 * type; each is written by its enum name and left out when null.
 */
using Newtonsoft.Json;

using Newtonsoft.Json.Converters;

using SelroLin.Model.Components.Enums;

using SelroLin.Model.Exceptions.ValidationErrors;







namespace SelroLin.Model.ComponentTypes.DTOs

{
    public class ComponentTypeGetResponse

    {

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]

        [JsonConverter(typeof(StringEnumConverter))]

        public ComponentTypeErrors? ComponentTypeErrors { get; private set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]

        [JsonConverter(typeof(StringEnumConverter))]

        public eComponentType? ComponentType { get; private set; }

        /// <summary>
        /// Both arguments are optional, so new ComponentTypeGetResponse(componentType:
        /// eComponentType.Library) produces JSON with only the type, written as Library.
        /// </summary>
        public ComponentTypeGetResponse(ComponentTypeErrors? componentTypeErrors = null, eComponentType? componentType = null)

        {

            ComponentTypeErrors = componentTypeErrors;

            ComponentType = componentType;

        }

    }

}
