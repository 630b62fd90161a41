/*
 * Data contract pairing a Uuid string with a Date, each tagged with the column name of the same
 * spelling.
 */
using System;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract]
    public class Identifier
    {
        #region .:Constructors:.
        #endregion

        #region ::Public Properties::
        [DataMember]
        [DataBaseColumnMap("Uuid")]
        public string Uuid { get; set; }

        [DataMember]
        [DataBaseColumnMap("Date")]
        public DateTime Date { get; set; }
        #endregion
    }
}
