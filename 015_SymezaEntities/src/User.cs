/*
 * Data contract for a user row holding identity, contact details, picture, last login, default
 * account and profile.
 */
#region Using Directives

using System;
using System.Runtime.Serialization;

using Symeza.DataAccess.DataAnnotations.Attributes;

#endregion Using Directives

namespace Symeza.Entities
{
	[DataContract]
	public class User
	{
		#region Constructors

		public User()
		{
		}

		#endregion Constructors

		#region Properties

		[DataMember]
		[DataBaseColumnMap("UserID")]
		public int UserID { get; set; }
		
		[DataMember]
		[DataBaseColumnMap("Name")]
		public string Name { get; set; }
		
		[DataMember]
		[DataBaseColumnMap("Email")]
		public string Email { get; set; }
		
		[DataMember]
		[DataBaseColumnMap("Password")]
		public string Password { get; set; }
		
		[DataMember]
		[DataBaseColumnMap("Picture")]
		public string Picture { get; set; }
		
		/// <summary>
		/// Nullable, so the row may carry no last login value.
		/// </summary>
		[DataMember]
		[DataBaseColumnMap("LastLogin")]
		public DateTime? LastLogin { get; set; }

		/// <summary>
		/// Has no column map, unlike the other properties, so the profile is filled apart from the
		/// user row; a user read only from its row has a null Profile.
		/// </summary>
		[DataMember]
		public Profile Profile { get; set; }

		[DataMember]
        [DataBaseColumnMap("defaultAccountID")]
        public int DefaultAccountID { get; set; }

        #endregion Properties
	}
}
