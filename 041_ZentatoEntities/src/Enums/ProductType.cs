namespace Zentato.Entities.Enums
{
    /// <summary>
    /// Licence product types, numbered as their ProductTypeId (the numbers SelroLin.Model uses).
    /// </summary>
    public enum ProductType
    {
        Zentato4 = 1,
        Zentato5 = 2,
        Plugin = 3,
        ZentatoSW = 4,
        ZentatoExpress = 5,
        ZentatoHome = 6,
        Manager = 7,
        Other = 8,
        Library = 9,
        Industry = 10,
        Zentato6 = 11,
        MakerConfiguration = 12,
        Production = 13
    }
}
