/*
 * Data objects for a solicitation and what hangs off it: the solicitation itself, its interactions
 * and evaluation, and the category, classification and subclassification lookups. Each class is a
 * data contract whose serialized members carry a column tag. A nested object such as a User,
 * Account or lookup gets a prefix tag plus an unnamed DataBaseColumnMap instead of a column name.
 * No class holds logic, so every value is whatever the caller or loader sets: ints start at 0, and
 * references and lists start at null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;
using Symeza.Entities.Enums;

namespace Symeza.Entities
{
    [DataContract]
    public class Solicitation
    {
        /// <summary>
        /// The integer key is tagged "solicitationID"; SolicitationEvaluation.SolicitationId and
        /// SolicitationInteraction.SolicitationID carry the same tag.
        /// </summary>
        [DataBaseColumnMap("solicitationID")]
        [DataMember]
        public int SolicitationID { get; set; }

        [DataBaseColumnMap("subject")]
        [DataMember]
        public string Subject { get; set; }

        [DataBaseColumnMap("text")]
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// C# allows this property to share its name with its type, System.DateTime.
        /// </summary>
        [DataBaseColumnMap("dateTime")]
        [DataMember]
        public DateTime DateTime { get; set; }

        [DataBaseColumnMap("serialNumber")]
        [DataMember]
        public string SerialNumber { get; set; }

        [DataBaseColumnMap("observation")]
        [DataMember]
        public string Observation { get; set; }

        [DataMember]
        [DataBaseColumnMap("identification")]
        public string Identification { get; set; }

        /// <summary>
        /// The value is held as a TimeSpan, not a number, so a span over 24 hours splits into days
        /// and hours. For example, 30 hours has Days 1, Hours 6 and TotalHours 30.0.
        /// </summary>
        [DataBaseColumnMap("totalHours")]
        [DataMember]
        public TimeSpan TotalHours { get; set; }

        /// <summary>
        /// RequesterUser and AgentUser are both User objects and differ only in their prefix tags,
        /// "requesterUser" and "agentUser".
        /// </summary>
        [DataBaseColumnMapPrefix("requesterUser")]
        [DataBaseColumnMap]
        [DataMember]
        public User RequesterUser { get; set; }

        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("requesterAccount")]
        [DataMember]
        public Account RequesterAccount { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("agentUser")]
        public User AgentUser { get; set; }


        /// <summary>
        /// This one is tagged "SolicitationStatus", unlike the lowercase column tags around it.
        /// </summary>
        [DataBaseColumnMap("SolicitationStatus")]
        [DataMember]
        public eSolicitationStatus Status { get; set; }

        [DataBaseColumnMapPrefix("category")]
        [DataMember]
        [DataBaseColumnMap]
        public SolicitationCategory Category { get; set; }

        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("classification")]
        [DataMember]
        public SolicitationClassification Classification { get; set; }

        [DataBaseColumnMapPrefix("subClassification")]
        [DataMember]
        [DataBaseColumnMap]
        public SolicitationSubClassification SubClassification { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("contactMeans")]
        public ContactMeans ContactMeans { get; set; }

        /// <summary>
        /// SolicitationInteractions and AttachedFiles have no column tag and no initializer, so
        /// they stay null until a caller assigns them; check for null before iterating.
        /// </summary>
        [DataMember]
        public List<SolicitationInteraction> SolicitationInteractions { get; set; }

        [DataMember]
        public List<string> AttachedFiles { get; set; }


        [DataBaseColumnMap("type")]
        [DataMember]
        public eSolicitationType Type { get; set; }

        /// <summary>
        /// ProductId is a bare int with no nested product object, and ProductVersion is kept as a
        /// separate string.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("productId")]
        public int ProductId { get; set; }

        [DataMember]
        [DataBaseColumnMap("productVersion")]
        public string ProductVersion { get; set; }

        [DataBaseColumnMap("resolvedInCall")]
        [DataMember]
        public bool ResolvedInCall { get; set; }

        [DataBaseColumnMap("serviceDeskIncidentNumber")]
        [DataMember]
        public string ServiceDeskIncidentNumber { get; set; }

        [DataMember]
        [DataBaseColumnMap("sharepointSolicitationId")]
        public int SharepointSolicitationId { get; set; }
    }

    /// <summary>
    /// SolicitationCategory, SolicitationClassification and SolicitationSubClassification share one
    /// shape: an integer key plus a description tagged "description". Only the key's column tag
    /// differs.
    /// </summary>
    [DataContract]
    public class SolicitationCategory
    {
        [DataMember]
        [DataBaseColumnMap("solicitationCategoryID")]
        public int CategoryID { get; set; }

        [DataBaseColumnMap("description")]
        [DataMember]
        public string Description { get; set; }
    }

    [DataContract]
    public class SolicitationClassification
    {
        [DataMember]
        [DataBaseColumnMap("solicitationClassificationID")]
        public int ClassificationID { get; set; }

        [DataMember]
        [DataBaseColumnMap("description")]
        public string Description { get; set; }
    }

    /// <summary>
    /// The evaluation stands alone rather than nested in Solicitation. It refers to a solicitation
    /// through SolicitationId and SolicitationNumber, and to a user and an account through the bare
    /// ints UserId and AccountId.
    /// </summary>
    [DataContract]
    public class SolicitationEvaluation
    {
        [DataMember]
        [DataBaseColumnMap("solicitationEvaluationID")]
        public int SolicitationEvaluationID { get; set; }

        [DataBaseColumnMap("solicitationID")]
        [DataMember]
        public int SolicitationId { get; set; }

        [DataBaseColumnMap("solicitationNumber")]
        [DataMember]
        public string SolicitationNumber { get; set; }

        /// <summary>
        /// Evaluation is a plain int with no range check in this class.
        /// </summary>
        [DataBaseColumnMap("evaluation")]
        [DataMember]
        public int Evaluation { get; set; }

        [DataBaseColumnMap("comment")]
        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        [DataBaseColumnMap("resolved")]
        public bool Resolved { get; set; }

        [DataBaseColumnMap("resolutionComment")]
        [DataMember]
        public string ResolutionComment { get; set; }

        [DataMember]
        [DataBaseColumnMap("userId")]
        public int UserId { get; set; }

        [DataBaseColumnMap("accountId")]
        [DataMember]
        public int AccountId { get; set; }
    }

    /// <summary>
    /// One entry of Solicitation.SolicitationInteractions, carrying three User members and one
    /// Account, each under its own prefix tag.
    /// </summary>
    [DataContract]
    public class SolicitationInteraction
    {
        [DataMember]
        [DataBaseColumnMap("interactionID")]
        public int InteractionID { get; set; }

        /// <summary>
        /// InternalSolicitationID and SolicitationID are separate ints with separate tags,
        /// "internalSolicitationID" and "solicitationID", and nothing here keeps them in step.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("internalSolicitationID")]
        public int InternalSolicitationID { get; set; }

        [DataMember]
        [DataBaseColumnMap("text")]
        public string Text { get; set; }

        [DataBaseColumnMap("dateTime")]
        [DataMember]
        public DateTime DateTime { get; set; }

        [DataBaseColumnMap]
        [DataMember]
        [DataBaseColumnMapPrefix("user")]
        public User User { get; set; }

        [DataBaseColumnMap]
        [DataMember]
        [DataBaseColumnMapPrefix("receiverUser")]
        public User ReceiverUser { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("agentUser")]
        public User AgentUser { get; set; }

        [DataMember]
        [DataBaseColumnMapPrefix("account")]
        [DataBaseColumnMap]
        public Account Account { get; set; }

        [DataMember]
        [DataBaseColumnMap("SolicitationInteractionStatus")]
        public SolicitationInteractionStatus Status { get; set; }

        [DataMember]
        [DataBaseColumnMapPrefix("contactMeans")]
        [DataBaseColumnMap]
        public ContactMeans ContactMeans { get; set; }

        /// <summary>
        /// AttachedFiles has no column tag and no initializer, so the list is null until assigned.
        /// </summary>
        [DataMember]
        public List<string> AttachedFiles { get; set; }

        [DataMember]
        [DataBaseColumnMap("solicitationID")]
        public int SolicitationID { get; set; }
    }

    [DataContract]
    public class SolicitationSubClassification
    {
        [DataMember]
        [DataBaseColumnMap("solicitationSubClassificationID")]
        public int SubClassificationID { get; set; }

        [DataBaseColumnMap("description")]
        [DataMember]
        public string Description { get; set; }
    }
}
