/*
 * Data contract for an operation row, carrying an internal flag and the module it belongs to.
 */
using System.Runtime.Serialization;

using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
	[DataContract]
	public class Operation
	{
		public Operation()
		{
		}

		#region Properties

		[DataMember]
		[DataBaseColumnMap("operationID")]
		public int OperationID { get; set; }

		[DataMember]
		[DataBaseColumnMap("description")]
		public string Description { get; set; }

		[DataMember]
		[DataBaseColumnMap("isInternal")]
		public bool IsInternal { get; set; }

        /// <summary>
        /// Module fields are read from columns under the modules prefix, which keeps its
        /// description apart from the operation's own description column.
        /// </summary>
        [DataMember]
        [DataBaseColumnMapPrefix("modules")]
        [DataBaseColumnMap]
        public Module Module { get; set; }

		#endregion Properties
	}
}
