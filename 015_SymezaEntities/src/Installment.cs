/*
 * Describes an installment plan: how many installments, days until the first one, days between
 * later ones, a description and the ParcelErpID string. Each is mapped to a column of the same
 * name.
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract()]
    public class Installment
    {
        [DataMember]
        [DataBaseColumnMap("InstallmentID")]
        public int InstallmentID { get; set; }

        [DataBaseColumnMap("Description")]
        [DataMember]
        public string Description { get; set; }

        [DataMember]
        [DataBaseColumnMap("InstallmentsQuantity")]
        public int InstallmentsQuantity { get; set; }

        [DataMember]
        [DataBaseColumnMap("DaysForFirstInstallment")]
        public int DaysForFirstInstallment { get; set; }

        [DataMember]
        [DataBaseColumnMap("DaysForOtherInstallments")]
        public int DaysForOtherInstallments { get; set; }

        [DataMember]
        [DataBaseColumnMap("parcelErpID")]
        public string ParcelErpID { get; set; }

    }
}
