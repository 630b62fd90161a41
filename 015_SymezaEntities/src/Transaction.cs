/*
 * Serializable record of one transaction: id, serial number, date, type and user text, each tagged
 * with a column name. It also holds lists of TransactionData entries and Identifier records, which
 * carry no column map and stay null until assigned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;
using Symeza.Entities.Enums;

namespace Symeza.Entities
{
    [DataContract]
    public class Transaction
    {
        #region .:Fields:.
        /// <summary>
        /// Set from DateTime.Now when the object is created, so a transaction whose date is never
        /// assigned carries its creation time. It reads the clock directly rather than through
        /// SystemTime.Now.
        /// </summary>
        private DateTime m_dateTime = DateTime.Now;
        #endregion

        #region .:Constructors:.
        #endregion

        #region ::Public Properties::
        [DataMember]
        [DataBaseColumnMap("TransactionID")]
		public int TransactionID { get; set; }

        [DataMember]
        [DataBaseColumnMap("SerialNumber")]
        public string SerialNumber { get; set; }

        [DataBaseColumnMap("TransactionDate")]
        [DataMember]
        public DateTime DateTime
        {
            get
            {
                return m_dateTime;
            }
            set
            {
                m_dateTime = value;
            }
        }

        [DataMember]
        [DataBaseColumnMap("TransactionType")]
        public eTransactionType TransactionType { get; set; }

        [DataBaseColumnMap("UserTransaction")]
        [DataMember]
        public string UserTransaction { get; set; }

        [DataMember]
        public List<TransactionData> TransactionsData { get; set; }

        [DataMember]
        public List<Identifier> Identifiers { get; set; }
        #endregion
    }
}
