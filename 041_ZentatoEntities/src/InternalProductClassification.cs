using Zentato.Entities.Enums;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zentato.Entities
{
    /// <summary>
    /// Internal table mapping of the product classifications, keyed by the ProductClassification
    /// enum (as InternalContractType).
    /// </summary>
    [Table("ProductClassifications")]
    class InternalProductClassification
    {
        [Key]
        public ProductClassification? ProductClassificationId { get; set; }
        [Required]
        public string Name { get; set; }
    }
}
