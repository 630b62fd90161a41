/*
 * Bill record for an account. The account is a nested object whose columns carry the "accounts"
 * prefix. The remaining members are the bill id, the Idlan number, OurNumber, emission and
 * maturity dates, the value and a numeric status.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using System;
using System.Runtime.Serialization;

namespace Symeza.Entities.Movement
{
    public class Bill
    {
        [DataBaseColumnMapPrefix("accounts")]
        [DataBaseColumnMap]
        [DataMember]
        public Account Account { get; set; }
        [DataMember]
        [DataBaseColumnMap("BillID")]
        public String BillID { get; set; }
        /// <summary>
        /// IdlanRM is tagged with the column Idlan, so the property name differs from its column.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("Idlan")]
        public int IdlanRM { get; set; }
        [DataBaseColumnMap("OurNumber")]
        [DataMember]
        public string OurNumber { get; set; }        
        [DataBaseColumnMap("EmissionDate")]
        [DataMember]
        public DateTime EmissionDate { get; set; }
        [DataMember]
        [DataBaseColumnMap("MaturityDate")]
        public DateTime MaturityDate { get; set; }
        [DataMember]
        [DataBaseColumnMap("Value")]
        public decimal Value { get; set; }
        [DataMember]
        [DataBaseColumnMap("Status")]
        public int Status { get; set; }
    }
}
