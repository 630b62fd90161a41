using System.Collections.Generic;

namespace Symeza.Entities
{
    /// <summary>
    /// Treats rule customers as equal by AccountID alone, so Distinct or dictionary use collapses
    /// rows sharing an account.
    /// </summary>
    public class RuleCustomerComparer : IEqualityComparer<RuleCustomer>
    {
        #region IEqualityComparer<RuleCustomer> Members

        public bool Equals(RuleCustomer x, RuleCustomer y)
        {
            //Check whether the compared objects reference the same data. 
            if (ReferenceEquals(x, y)) return true;

            //Check whether any of the compared objects is null.
            if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
                return false;

            //Check whether the Rule Customers' identifiers are equal.
            return x.AccountID == y.AccountID;
        }

        /// <summary>
        /// Consistent with Equals, which also uses only AccountID; a null argument throws.
        /// </summary>
        public int GetHashCode(RuleCustomer obj)
        {
            return obj.AccountID;
        }

        #endregion
    }
}
