/*
 * A classification with a string ID and a Description that is read from a column named
 * Classification.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
	[DataContract]
	public class Classification
	{
		public Classification()
		{
		}
		
		[DataBaseColumnMap("ClassificationID"), DataMember]
		public string ClassificationID { get; set; }

		[DataBaseColumnMap("Classification"), DataMember]
		public string Description { get; set; }

	}
}
