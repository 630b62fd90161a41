/*
 * Currency entity with an integer ID, a symbol stored in the column spelled simbol, a description
 * and an integer CurrencyCode, marked for both data-contract and [Serializable] serialization.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using System;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    [Serializable]
    [DataContract]
    public class Currency
    {
        #region Construtors

        public Currency() { }

        #endregion

        #region Public Properties

        [DataMember]
        [DataBaseColumnMap("currencyID")]
        public int CurrencyID { get; set; }

        [DataMember]
        [DataBaseColumnMap("simbol")]
        public string Simbol { get; set; }

        [DataMember]
        [DataBaseColumnMap("description")]
        public string Description { get; set; }

        [DataMember]
        [DataBaseColumnMap("CurrencyCode")]
        public int CurrencyCode { get; set; }

        #endregion

    }
}
