/*
 * Immutable pair of a license situation and detail, both set by the constructor and exposed
 * without setters.
 */
using System.Runtime.Serialization;
using Symeza.Entities.Enums;

namespace Symeza.Entities
{
    [DataContract]
    public class LicenseSituation
    {
        private eLicenseSituation _situation;
        private eLicenseDetail _detail;

        public LicenseSituation(eLicenseSituation situation, eLicenseDetail detail)
        {
            _situation = situation;
            _detail = detail;
        }

        [DataMember]
        public eLicenseSituation Situation
        {
            get { return _situation; }
        }

        [DataMember]
        public eLicenseDetail Detail
        {
            get { return _detail; }
        }

        [DataMember]
        public string DetailKey
        {
            // Enum.ToString gives the member's name, or its number when the value matches no
            // member.
            get { return _detail.ToString(); }
        }
    }
}
