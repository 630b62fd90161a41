/*
 * Plain serializable triple of a string id, a decimal value and a product group id, with no column
 * maps or logic.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    [DataContract]
    public class OrderItemValue
    {
        [DataMember]
        public string Id
        {
            get;
            set;
        }

        [DataMember]
        public decimal Value
        {
            get;
            set;
        }

         [DataMember]
        public int ProductGroupId
        {
            get;
            set;
        }
    }
}
