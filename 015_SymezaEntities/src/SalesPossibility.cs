/*
 * Sales likelihood option; the column is salePossibilityID while the property is
 * SalesPossibilityID, and Negotiation.CompareTo compares only this ID.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    [DataContract]
    public class SalesPossibility
    {
        #region Public Properties

        [DataMember]
        [DataBaseColumnMap("salePossibilityID")]
        public int SalesPossibilityID { get; set; }

        [DataMember]
        [DataBaseColumnMap("description")]
        public string Description { get; set; }

        #endregion

    }
}
