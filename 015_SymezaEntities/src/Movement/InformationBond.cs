/*
 * Bond information for an account: bond and order ids held as strings, a maturity date and a
 * price.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using System;
using System.Runtime.Serialization;

namespace Symeza.Entities.Movement
{
    public class InformationBond
    {
        /// <summary>
        /// Account has no column-map attribute, unlike the other members, so it is not tagged with
        /// any column.
        /// </summary>
        [DataMember]
        public Account Account { get; set; }
        [DataBaseColumnMap("BondID")]
        [DataMember]
        public String BondID { get; set; }
        [DataMember]
        [DataBaseColumnMap("OrderID")]
        public String OrderID { get; set; }        
        [DataBaseColumnMap("MaturityDate")]
        [DataMember]
        public DateTime MaturityDate { get; set; }
        [DataBaseColumnMap("Price")]
        [DataMember]
        public decimal Price { get; set; }
    }
}
