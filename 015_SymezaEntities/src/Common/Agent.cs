/*
 * Data-contract entity pairing an integer ID with a description, each mapped to the lower-case
 * column named in its attribute.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using System.Runtime.Serialization;

namespace Symeza.Entities.Common
{
    [DataContract]
    public class Agent
    {
        #region Construtors

        public Agent() { }

        #endregion

        #region Public Properties

        [DataMember]
        [DataBaseColumnMap("id")]
        public int ID { get; set; }

        [DataMember]
        [DataBaseColumnMap("description")]
        public string Description { get; set; }

        #endregion
    }
}
