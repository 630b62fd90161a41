/*
 * Data contract for a module row, mapping id, key and description columns; Operation embeds it
 * under the modules prefix.
 */
using System.Runtime.Serialization;

using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
	[DataContract]
	public class Module
	{
		
		#region Methods
		public Module()
		{
		}

		#endregion

		#region Properties

		[DataMember]
		[DataBaseColumnMap("moduleID")]
		public int ModuleID { get; set; }

		[DataMember]
		[DataBaseColumnMap("moduleKey")]
		public string ModuleKey { get; set; }

		[DataMember]
		[DataBaseColumnMap("description")]
		public string Description { get; set; }

		#endregion

	}
}
