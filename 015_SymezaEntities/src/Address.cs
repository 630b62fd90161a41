/*
 * Address holds one postal address as a serializable data contract, and several properties accept
 * either of two column names. CompareTo works as an equality test, not an ordering. It returns 0
 * only when postal code, street, number, complement, district, city, state and country all match,
 * and returns 1 otherwise. Clone returns a shallow copy.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using Symeza.Entities.Enums;
using System;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
	[Serializable(), DataContract]
	public class Address : IComparable, ICloneable
	{
		#region [constructor]
		public Address()
		{
		}
		#endregion

		#region [properties]
		[DataBaseColumnMap("AddressID"), DataBaseColumnMap("ShippingAddressID"), DataMember]
		public int Id { get; set; }

		[DataBaseColumnMap("AddressType"), DataBaseColumnMap("Type"), DataMember]
		public eAddressType AddressType { get; set; }

		[DataBaseColumnMap("PostalCode"), DataBaseColumnMap("Cep"), DataMember]
		public string PostalCode { get; set; }

		[DataBaseColumnMap("Street"), DataMember]
		public string Street { get; set; }

		[DataBaseColumnMap("Number"), DataMember]
		public string Number { get; set; }

		[DataBaseColumnMap("Complement"), DataMember]
		public string Complement { get; set; }

		[DataBaseColumnMap("District"), DataMember]
		public string District { get; set; }

		[DataBaseColumnMap, DataMember]
		public City City { get; set; }

		[DataBaseColumnMap, DataMember]
		public State State { get; set; }

		[DataBaseColumnMap, DataMember]
		public Country Country { get; set; }

		#endregion

        /// <summary>
        /// The first differing field ends the check with 1. An argument that is null or not an
        /// Address throws ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            Address objeto = obj as Address;
            
            if (objeto == null)
                throw new ArgumentException("Object is not a Address");
            
            // String.Compare treats two nulls as equal, so a field that is null on both sides
            // counts as matching.
            if (String.Compare(this.PostalCode, objeto.PostalCode) != 0)
                return 1;

            if (String.Compare(this.Street, objeto.Street) != 0)
                return 1;

            if (String.Compare(this.Number, objeto.Number) != 0)
                return 1;

            if (String.Compare(this.Complement, objeto.Complement) != 0)
                return 1;  
  
            if (String.Compare(this.District, objeto.District) != 0)
                return 1;

			// City, State and Country on this instance are read without null checks and throw
			// NullReferenceException when null; each one's own CompareTo decides whether they
			// match.
			if (this.City.CompareTo(objeto.City) != 0)
				return 1;

			if (this.State.CompareTo(objeto.State) != 0)
				return 1;

			if (this.Country.CompareTo(objeto.Country) != 0)
				return 1;
            return 0;
        }

        /// <summary>
        /// MemberwiseClone copies references, so the clone shares its City, State and Country
        /// objects with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
