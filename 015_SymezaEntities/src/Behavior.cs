/*
 * Data contract for a behavior record that links a system, an account, a profile and a user under
 * one id. Each linked entity is read from columns under its own prefix (systems, accounts,
 * profiles, users), so their identically named columns, such as description, do not collide within
 * one row.
 */
#region Using Directives

using System.Runtime.Serialization;

using Symeza.DataAccess.DataAnnotations.Attributes;

#endregion Using Directives

namespace Symeza.Entities
{
	[DataContract]
	public class Behavior
	{
		#region Public Methods

		public Behavior()
		{
		}

		#endregion Public Methods

		#region Properties

		[DataMember]
		[DataBaseColumnMap("behaviorID")]
		public int BehaviorID { get; set; }

		[DataMember]
		[DataBaseColumnMapPrefix("systems")]
		[DataBaseColumnMap]
		public AppSystem System { get; set; }

		[DataMember]
		[DataBaseColumnMapPrefix("accounts")]
		[DataBaseColumnMap]
		public Account Account { get; set; }

		[DataMember]
		[DataBaseColumnMapPrefix("profiles")]
		[DataBaseColumnMap]
		public Profile Profile { get; set; }

        [DataMember]
        [DataBaseColumnMapPrefix("users")]
        [DataBaseColumnMap]
        public User User { get; set; }

		#endregion Properties
	}
}
