/*
 * Treats Account objects as equal when their AccountID values match, and returns AccountID as the
 * hash, so equal accounts share a hash code.
 */
using System.Collections.Generic;

namespace Symeza.Entities.Comparers
{
    public class CustomerComparer : IEqualityComparer<Account>
    {
        public bool Equals(Account x, Account y)
        {
            if (object.ReferenceEquals(x, y)) return true;
            
            // Exactly one null argument is unequal; two nulls have already returned true above.
            if (object.ReferenceEquals(x, null) ||
                object.ReferenceEquals(y, null))
                return false;

            return x.AccountID == y.AccountID;

        } // end Equals

        public int GetHashCode(Account obj)
        {
            int hashCodeCustomer = obj.AccountID;

            return hashCodeCustomer;
        } // end GetHashCode
    }
}
