/*
 * A list of commercial rules with two approval summaries. AllApproved is true only when the list
 * is non-empty and no rule is unapproved; HasApproved is true when at least one rule is approved.
 * Both are false for an empty list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    public class CommercialRuleCollection : List<CommercialRule>
    {
        public CommercialRuleCollection() : base () {}

        public CommercialRuleCollection(System.Collections.Generic.IEnumerable<CommercialRule> collection) : base (collection) {}

        [DataMember]
        public bool AllApproved
        {
            get
            {
                // Without this check an empty list would report AllApproved as true, since no rule
                // would fail the test.
                if (this.Count == 0)
                    return false;

                return !this.Exists(rule => rule.IsApproved == false);
            }
        }

        [DataMember]
        public bool HasApproved
        {
            get
            {
                if (this.Count == 0)
                    return false;

                return this.Exists(rule => rule.IsApproved == true);
            }
        }
    }
}
