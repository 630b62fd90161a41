/*
 * One entry of an order's status timeline, kept in Order.History. The id and date map to named
 * columns, while Status, a nested OrderStatus, has no column map.
 */
using System;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract]
    public class OrderHistory
    {
        public OrderHistory(){}

        [DataMember]
        [DataBaseColumnMap("historyID")]
        public int HistoryID { get; set; }

        [DataMember]
        public OrderStatus Status { get; set; }

        [DataBaseColumnMap("date")]
        [DataMember]
        public DateTime Date { get; set; }
    }
}
