/*
 * Lookup pair of a status ID and its text description, used as the Status of authorizations and
 * their history entries and mapped to the statusID and description columns.
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract]
    public class PortalProductAuthorizationStatus
    {
        #region Constructors

        public PortalProductAuthorizationStatus(){}

        #endregion

        #region Properties

        [DataMember]
        [DataBaseColumnMap("statusID")]
        public int Id { get; set; }
        
        [DataMember]
        [DataBaseColumnMap("description")]
        public string Description { get; set; }

        #endregion
    }
}
