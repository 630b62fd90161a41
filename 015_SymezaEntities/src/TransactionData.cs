/*
 * One piece of transaction information text together with its eInformationType. InformationType
 * can be filled from either an InformationType column or a TransactionInformationType column.
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;
using Symeza.Entities.Enums;

namespace Symeza.Entities
{
    [DataContract]
    public class TransactionData
    {
        #region .:Constructors:.
        #endregion

        #region ::Public Properties::
        [DataMember]
        [DataBaseColumnMap("Information")]
        public string Information { get; set; }

        [DataMember]
        [DataBaseColumnMap("InformationType")]
        [DataBaseColumnMap("TransactionInformationType")]
        public eInformationType InformationType { get; set; }

        #endregion
    }
}
