/*
 * License subclass adding a version string and a license owner; its KnownType list lets the
 * serializer carry the version-specific subclasses wherever a ZentatoLicense is declared.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using Symeza.Entities.Common;
using System;
using System.Runtime.Serialization;


namespace Symeza.Entities
{
    [DataContract]
    [KnownType(typeof(Zentato4License))]
    [KnownType(typeof(Zentato5License))]
    [KnownType(typeof(Zentato6License))]
    public class ZentatoLicense : License
    {

        /// <summary>
        /// Filled from either ZentatoVersion or Version, whichever the query returns.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("ZentatoVersion")]
        [DataBaseColumnMap("Version")]
        public string Version { get; set; }

        /// <summary>
        /// No column map, unlike Version.
        /// </summary>
        [DataMember]
        public LicenseOwner LicenseOwner { get; set; }
    }
}
