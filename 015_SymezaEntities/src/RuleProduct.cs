using System.Collections.Generic;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    /// <summary>
    /// This class represents any product in the whole system.
    /// </summary>
    [DataContract]
    public class RuleProduct
    {
        [DataBaseColumnMap("ProductID")]
        [DataMember]
        public int Id { get; set; }

        [DataBaseColumnMap("description")]
        [DataMember]
        public string Description { get; set; }
    }

    /// <summary>
    /// Two products are equal when their Ids match, whatever their descriptions.
    /// </summary>
    public class RuleProductComparer : IEqualityComparer<RuleProduct>
    {
        /// <summary>
        /// Two nulls are equal, and a null is never equal to a product.
        /// </summary>
        public bool Equals(RuleProduct x, RuleProduct y)
        {
            //Check whether the compared objects reference the same data.
            if (ReferenceEquals(x, y)) return true;

            //Check whether any of the compared objects is null.
            if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
                return false;

            //Check whether the objects' properties are equal.
            return x.Id == y.Id;
        }

        /// <summary>
        /// Ids are unique per product, so the Id is used directly as the hash. A null argument
        /// throws.
        /// </summary>
        public int GetHashCode(RuleProduct obj)
        {
            return obj.Id;
        }
    }
}
