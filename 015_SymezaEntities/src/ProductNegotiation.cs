/*
 * Product record with an id, a name and two flags, one for being a contract and one for charging a
 * renewal penalty. These are mapped from productID, description, isContract and
 * chargeRenewalPenalty.
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract]
    public class ProductNegotiation
    {        
        [DataMember]
        [DataBaseColumnMap("productID")]
        public int Id { get; set; }
        [DataMember]
        [DataBaseColumnMap("isContract")]
        public bool IsContract { get; set; }        
        [DataMember]
        [DataBaseColumnMap("description")]
        public string Name { get; set; }
        [DataMember]
        [DataBaseColumnMap("chargeRenewalPenalty")]
        public bool ChargeRenewalPenalty { get; set; }
    }
}
