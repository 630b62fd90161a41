/*
 * One email type's setting for an account: whether it is enabled and its address, plus a
 * change-log list with no column map.
 */
using Symeza.Entities.Enums;
using Symeza.DataAccess.DataAnnotations.Attributes;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
	[DataContract]
	public class AccountEmailConfig
	{
		public AccountEmailConfig()
		{
		}

		[DataMember, DataBaseColumnMap("EmailTypeID")]
		public eEmailType EmailType { get; set; }
		[DataBaseColumnMap("EmailEnable"), DataMember]
		public bool EmailEnable { get; set; }
		[DataBaseColumnMap("Email"), DataMember]
		public string Email { get; set; }
		[DataMember]
		public List<AccountConfigLogByField> AccountConfigLogsByField
		{ get; set; }
	}
}
