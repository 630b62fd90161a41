/*
 * Serializable country record holding an id, name, code, currency and portal culture. CompareTo
 * checks the identifying fields.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using System;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    [Serializable]
    [DataContract]
    public class Country : IComparable
    {
        [DataBaseColumnMap("CountryID")]
        [DataMember]
        public int CountryID { get; set; }

        [DataMember]
        [DataBaseColumnMap("Country")]
        public string Name { get; set; }

        /// <summary>
        /// Abbreviature is tagged with two columns, CountryCode and CountryIDRM.
        /// </summary>
        [DataBaseColumnMap("CountryCode")]
        [DataBaseColumnMap("CountryIDRM")]
        [DataMember]
        public string Abbreviature { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        public Currency Currency { get; set; }

        [DataMember]
        [DataBaseColumnMap("PortalCulture")]
        public string PortalCulture { get; set; }

        /// <summary>
        /// Throws ArgumentException for a null or non-Country argument. Otherwise it returns 0 only
        /// when CountryID, Name and Abbreviature all match, and 1 on any difference. It never
        /// returns a negative value, so it tells equal from different but gives no sort order.
        /// </summary>
        public int CompareTo(object obj)
        {
            Country country = obj as Country;

            if (country == null)
                throw new ArgumentException("Object is not a Country");

            if (CountryID != country.CountryID)
                return 1;

            if (String.Compare(Name, country.Name) != 0)
                return 1;

            if (String.Compare(Abbreviature, country.Abbreviature) != 0)
                return 1;

            return 0;
        }
    }
}
