/*
 * Compares two CommercialRuleSalesInfo records by the identity of their sales group and salesman.
 * A missing group or salesman only matches another missing one. Equals tries four patterns of
 * present or absent references in turn.
 */
using System.Collections.Generic;

namespace Symeza.Entities.Comparers
{
    public class CommercialRuleSalesInfoComparer : IEqualityComparer<CommercialRuleSalesInfo>
    {
        public bool Equals(CommercialRuleSalesInfo x, CommercialRuleSalesInfo y)
        {
            if (object.ReferenceEquals(x, y)) return true;

            if (object.ReferenceEquals(x, null) ||
                object.ReferenceEquals(y, null))
                return false;

            bool result = true;

            // When all four references are present, both SalesGroupID and SalesmanID must match;
            // group 5 with salesman 12 against group 5 with salesman 13 fails here and in every
            // later test.
            result = (x.SalesGroup != null &&
                y.SalesGroup != null && x.SalesGroup.SalesGroupID == y.SalesGroup.SalesGroupID) &&
                    (x.Salesman != null &&
                     y.Salesman != null && x.Salesman.SalesmanID == y.Salesman.SalesmanID);

            if (!result)
                result = (x.SalesGroup == null &&
                          y.SalesGroup == null && x.Salesman != null &&
                          y.Salesman != null && x.Salesman.SalesmanID == y.Salesman.SalesmanID);
            if (!result)
                result = (x.SalesGroup != null &&
                          y.SalesGroup != null && x.SalesGroup.SalesGroupID == y.SalesGroup.SalesGroupID) &&
                    (x.Salesman == null &&
                     y.Salesman == null);
            // All four null counts as equal; a group present on one side and null on the other
            // never matches.
            if (!result)
                result = (x.SalesGroup == null &&
                          y.SalesGroup == null) &&
                    (x.Salesman == null &&
                     y.Salesman == null);

            return result;
        } // end Equals

        public int GetHashCode(CommercialRuleSalesInfo obj)
        {
            int hashCommercialRuleSalesInfoNameOwner = base.GetHashCode();

            return hashCommercialRuleSalesInfoNameOwner;
        } // end GetHashCode
    }
}
