/*
 * Log row for an automatic subscription renewal. It records the order, the account and its name,
 * payment type group, renewal date, log type, mail queue entry, an exception message and an
 * optional credit card, and every property maps to a column and is serialized.
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;
using Symeza.Entities.Enums;
using System;

namespace Symeza.Entities
{
    [DataContract]
    public class RenewalLog
    {
        [DataMember]
        [DataBaseColumnMap("AutoRenewalSubscriptionsLogID")]
        public int AutoRenewalSubscriptionsLogID { get; set; }

        [DataMember]
        [DataBaseColumnMap("OrderID")]
        public int OrderID { get; set; }

        [DataMember]
        [DataBaseColumnMap("AccountID")]
        public int AccountID { get; set; }

        [DataMember]
        [DataBaseColumnMap("AccountName")]
        public string AccountName { get; set; }

        /// <summary>
        /// The PaymentType column is read into the ePaymentTypeGroup enum under the property name
        /// PaymentTypeGroup.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("PaymentType")]
        public ePaymentTypeGroup PaymentTypeGroup { get; set; }

        [DataMember]
        [DataBaseColumnMap("AutoRenewalDate")]
        public DateTime AutoRenewalDate { get; set; }

        [DataMember]
        [DataBaseColumnMap("LogType")]
        public eRenewalLogType LogType { get; set; }

        [DataMember]
        [DataBaseColumnMap("MailQueueID")]
        public int MailQueueID { get; set; }

        [DataMember]
        [DataBaseColumnMap("ExceptionMessage")]
        public string ExceptionMessage { get; set; }

        /// <summary>
        /// CreditCardID is a nullable Guid, so a renewal with no card can leave it null, while
        /// MailQueueID is an int and reads 0 when unset.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("CreditCardID")]
        public Guid? CreditCardID { get; set; }
    }
}
