/*
 * Pairs a product, read from product-prefixed columns, with a count of active products; without
 * [DataContract], DataContractSerializer ignores its DataMember marks.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
	public class CustomerProduct
	{
		public CustomerProduct()
		{
		}

		[DataBaseColumnMapPrefix("product"), DataMember, DataBaseColumnMap]
		public Product Product { get; set; }
		[DataBaseColumnMap("activeProducts"), DataMember]
		public int ActiveProducts { get; set; }
	}
}
