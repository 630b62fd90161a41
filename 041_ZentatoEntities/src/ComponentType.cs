using Zentato.Entities.Enums;

namespace Zentato.Entities
{
    /// <summary>
    /// Type of a component; eComponentType gives its id as the enum.
    /// </summary>
    public class ComponentType
    {
        public int ComponentTypeId { get; set; }

        public string Name { get; set; }

        public eComponentType eComponentType
        {
            get { return (eComponentType)ComponentTypeId; }
        }
    }
}
