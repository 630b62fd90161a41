/*
 * Value type holding one invoice's pass key and fiscal environment strings; Order keeps a list of
 * them.
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract]
    public struct InvoiceInfo
    {
        [DataMember]
        [DataBaseColumnMap("passkey")]
        public string PassKey { get; set; }

        [DataBaseColumnMap("FiscalEnvironment")]
        [DataMember]
        public string FiscalEnvironment { get; set; }
    }
}
