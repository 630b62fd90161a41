/*
 * Treats ProductNegotiation objects as equal when their Id values match, and returns Id as the
 * hash, so equal products share a hash code.
 */
using System.Collections.Generic;

namespace Symeza.Entities.Comparers
{
    public class ProductComparer : IEqualityComparer<ProductNegotiation>
    {
        public bool Equals(ProductNegotiation x, ProductNegotiation y)
        {
            if (object.ReferenceEquals(x, y)) return true;

            // Exactly one null argument is unequal; two nulls have already returned true above.
            if (object.ReferenceEquals(x, null) ||
                object.ReferenceEquals(y, null))
                return false;

            return x.Id == y.Id;

        } // end Equals

        public int GetHashCode(ProductNegotiation obj)
        {
            int hashCodeProduct = obj.Id;

            return hashCodeProduct;
        } // end GetHashCode
    }
}
