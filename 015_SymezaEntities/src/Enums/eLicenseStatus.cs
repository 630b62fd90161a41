/*
 * Defines license states as a data contract enum. DataContractSerializer writes each value by its
 * member name, so renaming a member changes the serialized form.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
    [DataContract]
    public enum eLicenseStatus
    {
        [EnumMember]
        FreeForTransference = 1,
        [EnumMember]
        Active = 2,
        [EnumMember]
        Inactive = 3,
        [EnumMember]
        WaitingActivation = 4,
        [EnumMember]
        TransferibleWithoutCreatingContract = 5,
        [EnumMember]
        WaintingPaymentVersion4i = 6
    }
}
