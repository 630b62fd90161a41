/*
 * Subgroup record of a string ID and a name, mapped to the id and subgroup columns; Product nests
 * it under the subgroup column prefix.
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract]
    public class ProductSubgroup
    {
        #region Constructors

        public ProductSubgroup() { }


        #endregion

        #region Properties
        /// <summary>
        /// SubgroupId is a string, not an int.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("id")]
        public string SubgroupId { get; set; }

        [DataMember]
        [DataBaseColumnMap("subgroup")]
        public string Subgroup { get; set; }

        #endregion
    }
}
