/*
 * Transaction status lookup of an integer ID and a description, mapped to the transactionStatusID
 * and description columns and serialized.
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract]
    public class TransactionStatus
    {
        #region Constructors

        public TransactionStatus(){}

        #endregion

        #region Properties

        /// <summary>
        /// Same shape as PortalProductAuthorizationStatus, but a separate type with its own ID
        /// column.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("transactionStatusID")]
        public int Id { get; set; }

        [DataMember]
        [DataBaseColumnMap("description")]
        public string Description { get; set; }

        #endregion

    }
}
