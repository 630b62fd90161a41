/*
 * Links an account ID to one department and one branch, each nested object read from columns with
 * its own prefix.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
	[DataContract]
	public class AccountDepartmentBranch
	{
		[DataMember, DataBaseColumnMap("AccountId")]
		public int AccountId { get; set; }
		[DataMember, DataBaseColumnMap, DataBaseColumnMapPrefix("departments")]
		public Department Department { get; set; }
		[DataMember, DataBaseColumnMapPrefix("branches"), DataBaseColumnMap]
		public Branch Branch { get; set; }
	}
}
