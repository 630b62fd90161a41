/*
 * Records one password request: the token issued, when and from which address it was requested,
 * and whether, when and from where it was used.
 */
#region Using Directives

using System;
using System.Runtime.Serialization;

using Symeza.DataAccess.DataAnnotations.Attributes;

#endregion Using Directives

namespace Symeza.Entities
{
	[DataContract]
	public class PasswordRequest
	{
		#region Public Methods

		public PasswordRequest()
		{
		}

		#endregion Public Methods

		#region Properties

		[DataMember]
		[DataBaseColumnMap("passRequestID")]
		public int Id { get; set; }

		[DataMember]
		[DataBaseColumnMap("userID")]
		public int UserID { get; set; }

		/// <summary>
		/// Not mapped to any column; only UserID is read from the row, so User must be filled
		/// separately when needed.
		/// </summary>
		[DataMember]
		public User User { get; set; }

		[DataMember]
		[DataBaseColumnMap("token")]
		public string Token { get; set; }

		[DataMember]
		[DataBaseColumnMap("used")]
		public bool Used { get; set; }

		/// <summary>
		/// Both dates are nullable, so a row may lack either one; UsedDate and UsedIp go with the
		/// Used flag.
		/// </summary>
		[DataMember]
		[DataBaseColumnMap("date_request")]
		public DateTime? RequestDate { get; set; }

		[DataMember]
		[DataBaseColumnMap("ip_request")]
		public string ResquestIp { get; set; }

		[DataMember]
		[DataBaseColumnMap("date_used")]
		public DateTime? UsedDate { get; set; }

		[DataMember]
		[DataBaseColumnMap("ip_used")]
		public string UsedIp { get; set; }

		#endregion Properties
	}
}
