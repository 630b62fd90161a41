/*
 * Filters product components by their relation to the product. All is 0, so an unset filter
 * defaults to All.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
    [DataContract]
    public enum eProductComponentType
    {
        [EnumMember]
        All = 0,
        [EnumMember]
        RelatedToTheProduct = 1,
        [EnumMember]
        NotRelatedToTheProduct = 2
    }
}
