/*
 * Data contract that adds no members to LicenseWithRecord.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    [DataContract]
    public class ZentatoSWLicense:LicenseWithRecord
    {
    }
}
