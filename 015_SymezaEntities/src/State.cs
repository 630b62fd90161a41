/*
 * A serializable state record with an id, a code, a name and a country id, marked both
 * Serializable and DataContract and comparable through CompareTo.
 */
using System;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;
namespace Symeza.Entities
{
    [Serializable]
    [DataContract]
    public class State : IComparable
    {
        [DataBaseColumnMap("StateID")]
        [DataMember]
        public int StateID { get; set; }

        [DataBaseColumnMap("StateCode")]
        [DataMember]
        public string StateCode { get; set; }

        [DataMember]
        [DataBaseColumnMap("State")]
        public string Name { get; set; }

        [DataMember]
        [DataBaseColumnMap("CountryID")]
        public int CountryID { get; set; }

        /// <summary>
        /// This works as an equality test, not an ordering. It returns 0 only when StateID, Name
        /// and CountryID all match, and 1 on any difference, never a negative value; StateCode is
        /// not compared. A null or non-State argument throws ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            State state = obj as State;
            if (state == null)
            {
                throw new ArgumentException("Object is not a State");
            }

            if (this.StateID != state.StateID)
            {
                return 1;
            }

            if (string.Compare(this.Name, state.Name) != 0)
            {
                return 1;
            }

            if (this.CountryID != state.CountryID)
            {
                return 1;
            }

            return 0;
        }
    }

}
