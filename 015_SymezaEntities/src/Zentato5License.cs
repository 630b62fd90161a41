/*
 * ZentatoLicense subtype that adds a serialized list of PluginLicense entries; the list is null
 * until assigned.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    [DataContract]
    public class Zentato5License : ZentatoLicense
    {
        #region Constructors

        public Zentato5License() : base() { }

        #endregion

        #region Properties

        [DataMember]
        public List<PluginLicense> Plugins { get; set; }

        #endregion
    }
}
