/*
 * Serializable bundle of a user's account context: account id, name and culture, customer id,
 * profile, portal store and whether the e-commerce side is foreign. No property is column-mapped,
 * so it is assembled by code rather than read through column maps.
 */
using Symeza.Entities.Enums;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    [DataContract]
    public class UserAccountClaims
    {
        [DataMember]
        public int AccountID { get; set; }
        [DataMember]
        public string AccountName { get; set; }

        [DataMember]
        public int CustomerID { get; set; }

        [DataMember]
        public string AccountCulture { get; set; }

        [DataMember]
        public Profile Profile { get; set; }

        [DataMember]
        public PortalStore PortalStore { get; set; }

        [DataMember]
        public bool EcommerceIsForeign { get; set; }

        public UserAccountClaims() { }
    }
}
