/*
 * Product group row with an Id, a Name and an ErpId held as a string.
 */
namespace Zentato.Entities
{
    public class ProductGroup
    {
        public ProductGroup() { }
        public int Id { get; set; }
        public string Name { get; set; }
        public string ErpId { get; set; }
    }
}
