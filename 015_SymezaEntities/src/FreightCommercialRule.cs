/*
 * Commercial rule with item and media quantity thresholds. Matching two freight rules runs the
 * base match first, then compares the MediaQuantity value and operator; ItemsQuantity is not part
 * of the match.
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract()]
    public class FreightCommercialRule : CommercialRule
    {
        #region ctor

        public FreightCommercialRule()
            :
            base()
        {
            // Only MediaQuantity is created here, and CompareTo reads it on both rules;
            // ItemsQuantity stays null until set.
            MediaQuantity = new CommercialRuleValue();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the items quantity.
        /// </summary>
        [DataBaseColumnMapPrefix("itemsQuantity")]
        [DataMember]
        [DataBaseColumnMap]
        public CommercialRuleValue ItemsQuantity { get; set; }

        /// <summary>
        /// Gets or sets the media quantity.
        /// </summary>
        /// <value>Value: media quantity;
        /// Operator: Operator for the compare.</value>
        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("mediaQuantity")]
        [DataMember]
        public CommercialRuleValue MediaQuantity { get; set; }

        #endregion

        #region ICommercial Rule Settings

        public override int CompareTo(object obj)
        {
            // Runs the base match first, which also throws for anything that is not a
            // CommercialRule.
            if (base.CompareTo(obj) != 0)
                return 1;

            var rule = obj as FreightCommercialRule;

            // Reached when obj is another rule kind, for example an OrderCommercialRule that
            // matches on every base field.
            if (rule == null)
                throw new System.ArgumentException("Object is not a FreightCommercialRule");

            // MediaQuantity and its Value must be non-null on this rule, and MediaQuantity must be
            // non-null on the other rule, or this line throws.
            if (!this.MediaQuantity.Value.Equals(rule.MediaQuantity.Value))
                return 1;
            // string.Compare treats two null operators as equal.
            if (string.Compare(this.MediaQuantity.Operator, rule.MediaQuantity.Operator) != 0)
                return 1;

            return 0;
        }

        #endregion
    }
}
