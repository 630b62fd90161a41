using Zentato.Entities.Enums;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zentato.Entities
{
    /// <summary>
    /// Internal table mapping of the product types, keyed by the ProductType enum (as
    /// InternalContractType).
    /// </summary>
    [Table("ProductTypes")]
    class InternalProductType
    {
        [Key]
        public ProductType? ProductTypeId { get; set; }
        [Required]
        public string Name { get; set; }
    }
}
