/*
 * Selects how a payment is processed. Because GatewayIntegration is 0, an unset value means
 * gateway integration rather than None.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
    [DataContract]
    public enum ePaymentBehavior
    {
        [EnumMember]
        GatewayIntegration = 0,
        [EnumMember]
        ExternalApiIntegration = 1,
        [EnumMember]
        InternalApiIntegration = 2,
        [EnumMember]
        None = 3
    }
}
