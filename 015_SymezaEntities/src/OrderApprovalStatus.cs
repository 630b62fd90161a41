/*
 * Holds one approval entry for an order: which approval type, its status, the user by id and when
 * it was recorded. Each field is mapped to an explicitly named column. OrderID links the entry
 * back to an order, and Order keeps these entries in its ApprovalStatus list.
 */
using System;
using Symeza.DataAccess.DataAnnotations.Attributes;
using Symeza.Entities.Enums;
using System.Runtime.Serialization;


namespace Symeza.Entities
{
    public class OrderApprovalStatus
    {
        [DataMember]
        [DataBaseColumnMap("OrderApprovalStatusID")]
        public int OrderApprovalStatusID { get; set; }

        [DataBaseColumnMap("OrderID")]
        [DataMember]
        public int OrderID { get; set; }

        [DataBaseColumnMap("OrderApprovalStatusTypeID")]
        [DataMember]
        public eOrderApprovalStatusType OrderApprovalStatusType { get; set; }

        [DataBaseColumnMap("ApprovalStatusID")]
        [DataMember]
        public eApprovalStatus ApprovalStatus { get; set; }

        [DataBaseColumnMap("UserID")]
        [DataMember]
        public int UserID { get; set; }

        [DataBaseColumnMap("Date")]
        [DataMember]
        public DateTime Date { get; set; }
    }
}
