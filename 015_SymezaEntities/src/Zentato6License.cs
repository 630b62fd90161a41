/*
 * A ZentatoLicense that also carries a list of plugin licenses.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    public class Zentato6License : ZentatoLicense
    {
        [DataMember]
        public List<PluginLicense> Plugins { get; set; }
    }
}
