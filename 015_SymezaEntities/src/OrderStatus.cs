/*
 * One order status option with its id, description and canSetManually flag, each read from a named
 * column. Order and OrderHistory each hold one.
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract]
    public class OrderStatus
    {
        public OrderStatus(){}

        [DataMember]
        [DataBaseColumnMap("statusID")]
        public int Id { get; set; }

        [DataMember]
        [DataBaseColumnMap("description")]
        public string Description { get; set; }

        [DataMember]
        [DataBaseColumnMap("canSetManually")]
        public bool CanSetManually { get; set; }
    }
}
