/*
 * Serializable holder of a Transaction list; nothing here creates the list, so it stays null until
 * assigned.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    [DataContract]
    public class LicenseHistoric
    {

        #region .:Constructors:.
        #endregion

        #region ::Public Properties::
        [DataMember]
        public List<Transaction> Transactions { get; set; }
        #endregion        
    }
}
