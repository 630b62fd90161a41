/*
 * Holds a comparison operator and a value, used for rule thresholds such as item or media
 * quantities.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    public class CommercialRuleValue
    {
        public CommercialRuleValue() { }

        public CommercialRuleValue(string operatorValue, object value)
        {
            _operator = operatorValue;
            _value = value;
        }

        [DataBaseColumnMap("value")]
        [DataMember]
        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// New instances start with "&gt;" and a boxed int 0. FreightCommercialRule matches Value
        /// with object.Equals, which is type-sensitive, so a boxed int 5 and a boxed decimal 5 are
        /// not equal.
        /// </summary>
        private string _operator = ">";
        [DataMember]
        [DataBaseColumnMap("operator")]
        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        private object _value = 0;
    }
}
