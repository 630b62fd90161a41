/*
 * Request whose subject is a payment term cost, mapped through the paymentTermsCosts column prefix
 * and listed as a known Request type.
 */
using System.Runtime.Serialization;
using Symeza.DataAccess;
using Symeza.DataAccess.DataAnnotations.Attributes;
using Symeza.Entities.Enums;

namespace Symeza.Entities
{
    [DataContract]
    public class PaymentTermCostRequest : Request
    {
        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("paymentTermsCosts")]
        [DataMember]
        public PaymentTermCost PaymentTermCost { get; set; }
    }
}
