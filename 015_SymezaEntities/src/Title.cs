/*
 * Serializable record of a financial title: client name, title number, value, emission date and
 * maturity, each tagged with a column name. It also holds a list of License objects.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract]
    public class Title
    {
        #region .:Constructors:.
        #endregion

        #region ::Public Properties::
        [DataBaseColumnMap("client")]
        [DataMember]
        public string ClientName { get; set; }

        [DataBaseColumnMap("title")]
        [DataMember]
        public string NumberTitle { get; set; }

        [DataBaseColumnMap("valueTitle")]
        [DataMember]
        public decimal Value { get; set; }

        [DataBaseColumnMap("emissionDate")]
        [DataMember]
        public DateTime EmissionDate { get; set; }

        [DataBaseColumnMap("maturity")]
        [DataMember]
        public DateTime Maturity { get; set; }

        /// <summary>
        /// This list has no column map and stays null until assigned.
        /// </summary>
        [DataMember]
        public List<License> Licenses { get; set; }
        #endregion
    }
}
