/*
 * Holds one city row (ID, code, name and state ID) mapped from named columns, marked for both
 * data-contract and [Serializable] serialization.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using System;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    [Serializable]
    [DataContract]
    public class City : IComparable
    {
        #region Construtors

        public City() { }

        #endregion

        #region Public Properties

        [DataMember]
        [DataBaseColumnMap("CityID")]
        public int CityID { get; set; }

        [DataMember]
        [DataBaseColumnMap("CityCode")]
        public string CityCode { get; set; }

        [DataMember]
        [DataBaseColumnMap("City")]
        public string Name { get; set; }

        [DataMember]
        [DataBaseColumnMap("StateID")]
        public int StateID { get; set; }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Returns 0 only when CityID, Name and StateID all match, and 1 otherwise, never a
        /// negative value; CityCode is not compared. Example: same ID and name but StateID 3 versus
        /// 4 gives 1.
        /// </summary>
        public int CompareTo(object obj)
        {

            // Null or any non-City argument throws ArgumentException.
            City city = obj as City;
            if (city == null)
                throw new ArgumentException("Object is not a Address");

            if (this.CityID != city.CityID)
                return 1;

            if (String.Compare(this.Name, city.Name) != 0)
                return 1;

            if (this.StateID != city.StateID)
                return 1;

            return 0;
        }

        #endregion
    }
}
