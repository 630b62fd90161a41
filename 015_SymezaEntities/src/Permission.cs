/*
 * Data contract pairing an operation key with whether permission for it is granted, mapped from
 * description, hasPermission and operationKey columns.
 */
#region Using Directives

using System.Runtime.Serialization;

using Symeza.DataAccess.DataAnnotations.Attributes;

#endregion Using Directives

namespace Symeza.Entities
{
	[DataContract]
	public class Permission
	{
		#region Public Methods

		public Permission()
		{
		}

		#endregion Public Methods

		#region Properties

		[DataMember]
		[DataBaseColumnMap("description")]
		public string Description { get; set; }

		[DataMember]
		[DataBaseColumnMap("hasPermission")]
		public bool HasPermission { get; set; }

		/// <summary>
		/// Keyed by operation key text rather than an operation id, so matching against operations
		/// uses the key string.
		/// </summary>
		[DataMember]
		[DataBaseColumnMap("operationKey")]
		public string OperationKey { get; set; }

		#endregion Properties
	}
}
