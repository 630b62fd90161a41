/*
 * Commercial rule with an ItemsQuantity threshold that the constructor leaves null. CompareTo only
 * delegates to the base match, so two order rules that differ only in ItemsQuantity still compare
 * as 0.
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract()]
    public class OrderCommercialRule : CommercialRule
    {

        #region properties

        /// <summary>
        /// Gets or sets the items quantity.
        /// </summary>
        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("itemsQuantity")]
        [DataMember]
        public CommercialRuleValue ItemsQuantity { get; set; }



        #endregion
        #region ICommercial Rule Settings

        public override int CompareTo(object obj)
        {
            return base.CompareTo(obj);
        }

        #endregion
    }
}
