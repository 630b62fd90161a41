/*
 * Data contract for a profile row; it is marked both Serializable and DataContract, so it can pass
 * through either serialization path.
 */
#region Using Directives

using System;
using System.Runtime.Serialization;

using Symeza.DataAccess.DataAnnotations.Attributes;

#endregion Using Directives

namespace Symeza.Entities
{
    [Serializable]
	[DataContract]
	public class Profile
	{
		#region Constructors

		public Profile()
		{
		}
		
		#endregion Constructors

		#region Public Properties

		/// <summary>
		/// Column names here start with capitals, unlike most other entities; the mapped names are
		/// used exactly as written.
		/// </summary>
		[DataMember]
		[DataBaseColumnMap("ProfileID")]
		public int ProfileID { get; set; }
		
		[DataMember]
		[DataBaseColumnMap("Description")]
		public string Description { get; set; }

		[DataMember]
		[DataBaseColumnMap("ProfileKey")]
		public string ProfileKey { get; set; }

        [DataMember]
        [DataBaseColumnMap("isInternal")]
        public bool IsInternal { get; set; }
		#endregion Public Properties
	}
}
