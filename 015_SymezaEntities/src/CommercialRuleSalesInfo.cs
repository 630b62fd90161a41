/*
 * Pairs a salesman with a sales group for a commercial rule. The two-argument constructor builds
 * objects that carry only the ids. PaymentTermCommercialRule compares lists of these with
 * CommercialRuleSalesInfoComparer.
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    public class CommercialRuleSalesInfo
    {
        public CommercialRuleSalesInfo()
        {
        }

        public CommercialRuleSalesInfo(int salesmanID, int salesGroupID)
        {
            this.Salesman = new Salesman() { SalesmanID = salesmanID };
            this.SalesGroup = new SalesGroup() { SalesGroupID = salesGroupID };
        }

        [DataBaseColumnMap]
        [DataMember]
        public Salesman Salesman { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        public SalesGroup SalesGroup { get; set; }
    }
}
