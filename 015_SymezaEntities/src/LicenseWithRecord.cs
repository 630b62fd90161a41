/*
 * Extends License with registration details: expiration date, lock flag, phone, contact, email,
 * observation, the registered-for text and a period count.
 */
using System;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    /// <summary>
    /// KnownType lets the data contract serializer accept ZentatoExpressLicense and
    /// ZentatoSWLicense instances wherever a LicenseWithRecord is declared.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ZentatoExpressLicense))]
    [KnownType(typeof(ZentatoSWLicense))]
    public class LicenseWithRecord : License
    {
        #region .:Constructors:.
        #endregion

        #region ::Public Properties::
        [DataMember]
        [DataBaseColumnMap("Expiration")]
        public DateTime Expiration { get; set; }

        [DataMember]
        [DataBaseColumnMap("Locked")]
        public bool Locked { get; set; }

        [DataMember]
        [DataBaseColumnMap("phone")]
        public string Phone { get; set; }

        [DataMember]
        [DataBaseColumnMap("contact")]
        public string Contact { get; set; }

        [DataMember]
        [DataBaseColumnMap("Email")]
        public string Email { get; set; }

        [DataMember]
        [DataBaseColumnMap("Observation")]
        public string Observation { get; set; }

        [DataMember]
        [DataBaseColumnMap("RegisteredFor")]
        public string RegisteredFor { get; set; }

        /// <summary>
        /// Period can be filled from either a DaysToUse column or a Period column.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("DaysToUse")]
        [DataBaseColumnMap("Period")]
        public int Period { get; set; }

        #endregion
    }
}
