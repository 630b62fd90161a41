/*
 * Identifies what a request changes. ProductPrice is 0, so an unset request type reads as a price
 * request.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
    [DataContract]
    public enum eRequestType
    {
        [EnumMember]
        ProductPrice = 0,
        [EnumMember]
        PaymentTermCost = 1,
        [EnumMember]
        CommercialRule = 2
    }
}
