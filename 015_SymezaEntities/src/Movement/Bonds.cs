/*
 * Bond summary row for a company: company name and id, bond id and text, emission, maturity and
 * pay dates, a text status, the net amount and the portfolio. Each field is tagged with its
 * same-named column.
 */
using System;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities.Movement
{
    public class Bonds
    {
        [DataMember]
        [DataBaseColumnMap("CompanyName")]
        public string CompanyName { get; set; }
        [DataBaseColumnMap("CompanyID")]
        [DataMember]
        public int CompanyID { get; set; }
        [DataBaseColumnMap("BondID")]
        [DataMember]
        public int BondID { get; set; }
        [DataMember]
        [DataBaseColumnMap("Bond")]
        public string Bond { get; set; }
        [DataMember]
        [DataBaseColumnMap("EmissionDate")]
        public DateTime EmissionDate { get; set; }
        [DataMember]
        [DataBaseColumnMap("MaturityDate")]
        public DateTime MaturityDate { get; set; }
        /// <summary>
        /// PayDate is non-nullable, so a row without a payment still holds a DateTime, which is
        /// DateTime.MinValue unless assigned.
        /// </summary>
        [DataBaseColumnMap("PayDate")]
        [DataMember]
        public DateTime PayDate { get; set; }
        [DataBaseColumnMap("Status")]
        [DataMember]
        public string Status { get; set; }
        [DataMember]
        [DataBaseColumnMap("Net")]
        public decimal Net { get; set; }
        [DataBaseColumnMap("Portfolio")]
        [DataMember]
        public string Portfolio { get; set; }
    }
}
