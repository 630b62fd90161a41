/*
 * A data contract record of one component criteria entry. It holds product, distribution and
 * account ids, location ids, a publication id and version, a serial number, and creation and
 * deletion stamps. Every property is marked DataMember, so DataContractSerializer includes all of
 * them. DeletionDate and DeletionUserId are not nullable, so an entry whose deletion fields were
 * never set holds DateTime.MinValue and 0.
 */
using System;
using System.Runtime.Serialization;

namespace Zentato.Entities
{
    [DataContract]
    public class ComponentCriteriaLog
    {
        [DataMember]
        public int ComponentCriteriaId { get; set; }
        [DataMember]
        public int ProductId { get; set; }
        [DataMember]
        public int DistributionId { get; set; }
        [DataMember]
        public int AccountId { get; set; }

        [DataMember]
        public bool IsHignRelevant { get; set; }
        [DataMember]
        public int PublicationId { get; set; }
        [DataMember]
        public int CountryID { get; set; }
        [DataMember]
        public int StateID { get; set; }
        [DataMember]
        public int CityID { get; set; }
        [DataMember]
        public string PublicationVersion { get; set; }
        
        [DataMember]
        public DateTime CreationDate { get; set; }
        [DataMember]
        public int CreationUserId { get; set; }
        [DataMember]
        public int DeletionUserId { get; set; }
        [DataMember]
        public DateTime DeletionDate { get; set; }
        [DataMember]
        public string SerialNumber { get; set; }
    }
}
