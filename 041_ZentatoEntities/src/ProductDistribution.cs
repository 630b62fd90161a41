/*
 * Public lookup mapped to the ProductDistributions table and keyed by a nullable
 * eProductDistribution value. Data annotations require Description, capped at 100 characters, and
 * both flags. They cap Image and ThumbImage at 250 characters. DistributionProduct reaches it
 * through InternalProductDistribution.
 */
using Zentato.Entities.Enums;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zentato.Entities
{
    [Table("ProductDistributions")]
    public class ProductDistribution
    {
        [Key]
        public eProductDistribution? ProductDistributionId { get; set; }
        [Required]
        [MaxLength(100)]
        public string Description { get; set; }
        [MaxLength(250)]
        public string Image { get; set; }
        [MaxLength(250)]
        public string ThumbImage { get; set; }
        [Required]
        public bool ShowEcommerce { get; set; }
        [Required]
        public bool ShowPublicationCriterias { get; set; }
    }
}
