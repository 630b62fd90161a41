namespace Zentato.Entities.Enums
{
    /// <summary>
    /// Product groups, numbered as the ProductGroupId discriminator of the Products table.
    /// </summary>
    public enum ProductGroupType
    {
        License = 1,
        Contract = 2,
        Implantation = 3,
        Maintenance = 4,
        Training = 5,
        Package = 6,
        GeneralProduct = 7
    }
}
