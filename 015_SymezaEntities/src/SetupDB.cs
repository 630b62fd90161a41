/*
 * Serializable record of database setup values: SetupID, ProductKeyRM, server address, database
 * name, user name and password. Each is a DataMember tagged with a column of the same name.
 * SetupID defaults to 0 and every string to null when nothing is assigned. The class declares no
 * methods, constants or constructors.
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract]
    public class SetupDB
    {
        #region .:Constants:.
        #endregion

        #region .:Constructors:.
        #endregion

        #region ::Public Properties::
        [DataMember]
        [DataBaseColumnMap("SetupID")]
        public int SetupID { get; set; }

        [DataMember]
        [DataBaseColumnMap("ProductKeyRM")]
        public string ProductKeyRM { get; set; }

        [DataMember]
        [DataBaseColumnMap("ServerAddress")]
        public string ServerAddress { get; set; }

        [DataMember]
        [DataBaseColumnMap("DBName")]
        public string DBName { get; set; }

        [DataMember]
        [DataBaseColumnMap("UserName")]
        public string UserName { get; set; }

        [DataMember]
        [DataBaseColumnMap("Password")]
        public string Password { get; set; }

        #endregion

        #region ::Public Methods::
        #endregion

        #region ::Private Methods::
        #endregion

        #region ::Internal Methods::
        #endregion

    }
}
