/*
 * Subclass of LicenseWithRecord that adds no members; it is one of the two known types registered
 * on that class.
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract]
    public class ZentatoExpressLicense : LicenseWithRecord
    {
        #region .:Constructors:.
        #endregion
    }
}
