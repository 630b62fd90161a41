/*
 * Product kinds numbered explicitly from 1 to 12; no member is 0, so a default ProductType names
 * none.
 */
namespace SelroLin.Model.Licenses.Enums

{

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

        MakerConfiguration = 12

    }

}
