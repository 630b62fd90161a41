#region Using Directives

using System.Runtime.Serialization;

using Symeza.DataAccess.DataAnnotations.Attributes;

#endregion Using Directives

namespace Symeza.Entities
{
	/// <summary>
	/// Renaming this type to System would hide the System namespace inside Symeza.Entities;
	/// Behavior exposes it as its System property.
	/// </summary>
	[DataContract]
	public class AppSystem
	{
		#region Constructors
		
        public AppSystem()
		{
		}
		
        #endregion Constructors

		#region Properties

		[DataMember]
		[DataBaseColumnMap("systemID")]
		public int SystemID { get; set; }

		[DataMember]
		[DataBaseColumnMap("systemKey")]
		public string SystemKey { get; set; }

		[DataMember]
		[DataBaseColumnMap("description")]
		public string Description { get; set; }
		
        #endregion Properties
	}
}
