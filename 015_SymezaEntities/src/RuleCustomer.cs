/*
 * Customer identity for a rule: account and customer IDs plus names. RuleCustomerComparer treats
 * two instances as equal on AccountID alone and hashes by it.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    [DataContract]
    public class RuleCustomer
    {
        #region Public Properties

        [DataMember]
        [DataBaseColumnMap("AccountID")]
        public int AccountID { get; set; }

        [DataMember]
        [DataBaseColumnMap("CustomerID")]
        public int CustomerID { get; set; }

        /// <summary>
        /// Carries two column names, Name and AccountName.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("Name")]
        [DataBaseColumnMap("AccountName")]
        public string Name { get; set; }

        [DataMember]
        [DataBaseColumnMap("TradingName")]
        public string TradingName { get; set; }

        #endregion
    }
}
