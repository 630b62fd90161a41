namespace Zentato.Entities
{
    /// <summary>
    /// Product subgroup that products point to through ProductSubgroupId
    /// (ProductSubGroupConfiguration).
    /// </summary>
    public class ProductSubGroup
    {
        public int ProductSubgroupId { get; set; }
        public string Name { get; set; }
        public string ErpId { get; set; }
    }
}
