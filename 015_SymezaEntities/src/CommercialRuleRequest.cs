/*
 * Defines the abstract approval request shared by the request kinds. It records who created and
 * approved it and when, its action and type, and the id of a similar rule, all column-mapped.
 * CommercialRuleRequest adds the commercial rule the request is about.
 * PaymentTermCostCollection.GetNext reads the approval fields to decide whether an unapproved cost
 * is still pending.
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    /// <summary>
    /// These KnownType entries let a member declared as Request deserialize into the concrete
    /// request kinds.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ProductPriceRequest))]
    [KnownType(typeof(PaymentTermCostRequest))]
    [KnownType(typeof(CommercialRuleRequest))]
    public abstract class Request
    {
        #region Properties
        [DataMember]
        [DataBaseColumnMap("requestID")]
        public int RequestID {get; set;}

        [DataMember]
        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("creationUser")]
        public User CreationUser {get; set;}

        [DataMember]
        [DataBaseColumnMap("creationDate")]
        public System.DateTime CreationDate {get; set;}
        
        [DataMember]
        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("approvalUser")]
        public User ApprovalUser {get; set;}

        /// <summary>
        /// Stays null until the request is approved. GetNext treats a missing approval date,
        /// together with no approval user or a user id of 0, as still pending.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("approvalDate")]
        public System.DateTime? ApprovalDate {get; set;}

        [DataMember]
        [DataBaseColumnMap("endingRequestDate")]
        public System.DateTime? EndingRequestDate {get; set;}
        
        [DataMember]
        [DataBaseColumnMap("isApproved")]
        public bool IsApproved {get; set;}

        [DataMember]
        [DataBaseColumnMap("requestActionID")]
        public Symeza.Entities.Enums.eRequestActions RequestAction { get; set; }

        [DataMember]
        [DataBaseColumnMap("requestType")]
        public Symeza.Entities.Enums.eRequestType RequestType {get; set;}

        [DataMember]
        [DataBaseColumnMap("similarRuleID")]
        public int SimilarRuleID { get; set; }
    #endregion
    }

    [DataContract()]
    public class CommercialRuleRequest : Request
    {
        [DataMember]
        public CommercialRule CommercialRule {get; set;}
    }
}
