/*
 * Data contract for a criterion row, with each property bound to a database column by
 * DataBaseColumnMap and exposed to serialization by DataMember.
 */
using System.Runtime.Serialization;

using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
	[DataContract]
    public class Criterion
    {
		#region Constructors

		public Criterion()
		{
		}
		
        #endregion Constructors
		
        #region Properties
		
		[DataMember]
		[DataBaseColumnMap("criterionID")]
		public int CriterionID { get; set; }
		
		[DataMember]
		[DataBaseColumnMap("description")]
		public string Description { get; set; }
		
		[DataMember]
		[DataBaseColumnMap("criterionKey")]
		public string CriterionKey { get; set; }
		
		[DataMember]
		[DataBaseColumnMap("isRange")]
		public bool IsRange { get; set; }
		
		/// <summary>
		/// Id of another criterion, letting criteria form a parent and child tree; as a
		/// non-nullable int it cannot itself express that no parent exists.
		/// </summary>
		[DataMember]
		[DataBaseColumnMap("parentCriterionID")]
		public int ParentCriterionID { get; set; }

		#endregion Properties
	}
}
