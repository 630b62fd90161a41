/*
 * Extends a TransactionData entry with a transaction type and a transaction date. Both are tagged
 * with the same column names that Transaction uses for those values.
 */
using System;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;
using Symeza.Entities.Enums;

namespace Symeza.Entities
{
    [DataContract]
    public class TransactionDataDated : TransactionData
    {
        #region .:Constructors:.
        #endregion

        #region ::Public Properties::
        [DataBaseColumnMap("TransactionType")]
        [DataMember]
        public eTransactionType TransactionType { get; set; }

        [DataBaseColumnMap("TransactionDate")]
        [DataMember]
        public DateTime TransactionDate { get; set; }
        #endregion
    }
}
