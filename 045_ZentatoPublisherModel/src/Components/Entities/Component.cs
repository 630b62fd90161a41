/*
 * Component model whose name, id and type can be changed after creation. It is built either
 * directly or from a ComponentGetResponse; in the second case ComponentType starts null and must
 * be supplied later through SetComponentType.
 */
using Zentato.Publisher.Model.Components.DTOs.Responses;
using Zentato.Publisher.Model.Components.Enums;

namespace Zentato.Publisher.Model.Components.Entities
{
    public class Component
    {
        public string Name { get; private set; }
        public string FriendlyName { get; private set; }
        public ComponentType ComponentType { get; private set; }
        public int ComponentId { get; private set; }
        public int ComponentTypeId { get; private set; }

        public Component(
            string name,
            string friendlyName,
            ComponentType componentType,
            int componentId,
            int componentTypeId
        )
        {
            this.Name = name;
            this.FriendlyName = friendlyName;
            this.ComponentId = componentId;
            this.ComponentType = componentType;
            this.ComponentTypeId = componentTypeId;
        }

        /// <summary>
        /// Casts the response's nullable ComponentId and ComponentTypeId to int, which throws
        /// InvalidOperationException if either is null. The response carries no type object, so
        /// null is passed for it.
        /// </summary>
        public Component(ComponentGetResponse componentGetResponse) :
            this(
                    componentGetResponse.Name,
                    componentGetResponse.FriendlyName,
                    null,
                    (int)componentGetResponse.ComponentId,
                    (int)componentGetResponse.ComponentTypeId
                )
        { }

        /// <summary>
        /// Fills the type that the response constructor leaves null; ComponentTypeId is not updated
        /// to match.
        /// </summary>
        public void SetComponentType(ComponentType componentType)
        {
            this.ComponentType = componentType;
        }

        public void SetComponentId(int componentId)
        {
            this.ComponentId = componentId;
        }

        public void SetComponentName(string name)
        {
            this.Name = name;
        }

        public void SetComponentFriendlyName(string friendlyName)
        {
            this.FriendlyName = friendlyName;
        }
    }
}
