namespace Zentato.Publisher.Model.Products.Enums
{
    /// <summary>
    /// Product kinds numbered from 1; Zentato6 is 11, after the others, and MakerConfiguration is
    /// 12.
    /// </summary>
    public enum ProductType
    {
        Zentato4 = 1,

        Zentato5,

        Plugin,

        ZentatoSW,

        ZentatoExpress,

        ZentatoHome,

        Manager,

        Other,

        Library,

        Industry,

        Zentato6,
        
        MakerConfiguration

    }
}
