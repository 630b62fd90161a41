/*
 * Customer classification; Unknown is zero and thus the default, followed by prospect, customer
 * and account.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
    [DataContract]
    public enum eCustomerType
    {
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        Prospect = 1,
        [EnumMember]
        Customer = 2,
        [EnumMember]
        Account = 3
    }
}
