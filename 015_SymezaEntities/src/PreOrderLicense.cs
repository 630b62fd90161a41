/*
 * Pre-order license row that refers to the user, account, salesman, sales group, creating user and
 * product by integer IDs. It also holds a serial number, creation, expiration and approval data
 * and a Guid pre-order key, and every property is mapped to a database column and serialized.
 */
using System;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;
using Symeza.Entities.Enums;

namespace Symeza.Entities
{
    [DataContract]
    public class PreOrderLicense
    {
        /// <summary>
        /// Id, UserId and the other ID fields are plain int, so a reference that was never set
        /// reads as 0, not null.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("Id")]
        public int Id { get; set; }

        [DataMember]
        [DataBaseColumnMap("UserID")]
        public int UserId { get; set; }

        [DataMember]
        [DataBaseColumnMap("AccountID")]
        public int AccountId { get; set; }

        [DataMember]
        [DataBaseColumnMap("SalesmanID")]
        public int SalesmanId { get; set; }

        [DataMember]
        [DataBaseColumnMap("SalesGroupID")]
        public int SalesGroupId { get; set; }

        [DataMember]
        [DataBaseColumnMap("CreationUserID")]
        public int CreationUserId { get; set; }

        [DataMember]
        [DataBaseColumnMap("ProductID")]
        public int ProductId { get; set; }

        [DataMember]
        [DataBaseColumnMap("SerialNumber")]
        public string SerialNumber { get; set; }

        [DataMember]
        [DataBaseColumnMap("CreationDate")]
        public DateTime CreationDate { get; set; }

        [DataMember]
        [DataBaseColumnMap("ExpirationDate")]
        public DateTime ExpirationDate { get; set; }

        /// <summary>
        /// Typed as the eApprovalStatus enum even though its column name ends in ID.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("ApprovalStatusID")]
        public eApprovalStatus ApprovalStatus { get; set; }

        /// <summary>
        /// ApprovalUserId and ApprovalDate are non-nullable, so before any approval they hold 0 and
        /// DateTime.MinValue unless a value is assigned.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("ApprovalUserID")]
        public int ApprovalUserId { get; set; }

        [DataMember]
        [DataBaseColumnMap("ApprovalDate")]
        public DateTime ApprovalDate { get; set; }

        [DataMember]
        [DataBaseColumnMap("PreOrderKey")]
        public Guid PreOrderKey { get; set; }

    }
}
