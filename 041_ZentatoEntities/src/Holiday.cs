/*
 * Holiday record given by Day and Month, with country and state codes. Year is nullable, so a
 * holiday may have no year set. Nothing here checks that Day and Month form a real date.
 */
using System.Runtime.Serialization;

namespace Zentato.Entities
{
    public class Holiday
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public int Day { get; set; }
        [DataMember]
        public int Month { get; set; }
        [DataMember]
        public int? Year { get; set; }
        [DataMember]
        public string CountryCode { get; set; }
        [DataMember]
        public string StateCode { get; set; }
    }
}
