/*
 * A contact person, mapped column by column from a contact row and exposed to DataContract
 * serialization.
 */
using System;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
	[DataContract]
	public class Contact
	{
		public Contact()
		{

		}

		[DataMember, DataBaseColumnMap("ContactID")]
		public int ContactID { get; set; }
		[DataMember, DataBaseColumnMap("Name")]
		public string Name { get; set; }
		[DataBaseColumnMap("Email"), DataMember]
		public string Email { get; set; }
		[DataMember, DataBaseColumnMap("Phone")]
		public string Phone { get; set; }
		[DataBaseColumnMap("PhoneBranch"), DataMember]
		public string PhoneBranch { get; set; }
		[DataMember, DataBaseColumnMap("Fax")]
		public string Fax { get; set; }
		[DataBaseColumnMap("Observation"), DataMember]
		public string Observation { get; set; }
		/// <summary>
		/// BirthDay is nullable, so a contact with no birthday holds null rather than
		/// DateTime.MinValue.
		/// </summary>
		[DataBaseColumnMap("BirthDay"), DataMember]
		public Nullable<DateTime> BirthDay { get; set; }
		
		/// <summary>
		/// Function here is a plain string column, not the Function entity type declared in this
		/// namespace.
		/// </summary>
		[DataMember, DataBaseColumnMap("Function")]
		public string Function { get; set; }
	}
}
