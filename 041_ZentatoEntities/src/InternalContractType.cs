/*
 * Internal lookup class mapped to the ContractTypes table and keyed by a nullable ContractType
 * enum. Data annotations require Name and limit it to 60 characters.
 */
using Zentato.Entities.Enums;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zentato.Entities
{
    [Table("ContractTypes")]
    class InternalContractType
    {
        [Key]
        public ContractType? ContractTypeId { get; set; }
        [Required]
        [MaxLength(60)]
        public string Name { get; set; }
    }
}
