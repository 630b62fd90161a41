/*
 * Immutable component type whose numeric id is also mapped onto the eComponentType enum at
 * construction.
 */
using Zentato.Publisher.Model.Components.DTOs.Responses;
using Zentato.Publisher.Model.Components.Enums;

namespace Zentato.Publisher.Model.Components.Entities
{
    public sealed class ComponentType
    {
        public int ComponentTypeId { get; }
        public string Name { get; }
        public int MaxPublications { get; }
        public eComponentType EComponentType { get; }

        public ComponentType(int componentTypeId, int maxPublications, string name)
        {
            ComponentTypeId = componentTypeId;
            Name = name;
            MaxPublications = maxPublications;
            // Enum.ToObject does not validate, so an id with no matching eComponentType member
            // still gives that numeric value instead of throwing.
            EComponentType = (eComponentType) System.Enum.ToObject(typeof(eComponentType), ComponentTypeId);
        }

        /// <summary>
        /// Throws InvalidOperationException if the response's ComponentTypeId or MaxPublications is
        /// null.
        /// </summary>
        public ComponentType(ComponentTypeGetResponse componentTypeGetResponse) :
            this(
                (int)componentTypeGetResponse.ComponentTypeId,
                (int)componentTypeGetResponse.MaxPublications,
                 componentTypeGetResponse.Name
            )
        { }
    }
}
