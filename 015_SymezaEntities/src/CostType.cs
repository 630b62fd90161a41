/*
 * Lookup entity pairing a cost type id with its description, mapped to the costTypeID and
 * description columns.
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract()]
    public class CostType
    {
        #region properties
        
        [DataMember()]
        [DataBaseColumnMap("costTypeID")]
        public int CostTypeID {get; set;}

        [DataMember()]
        [DataBaseColumnMap("description")]
        public string Description {get; set;}
        #endregion
    }
}
