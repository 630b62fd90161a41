/*
 * Remote services a connection can target; the values are implicit, 0 to 6 in declaration order.
 */
namespace SelroLin.Models.Enums
{
    public enum eConnectionService
    {
        PublicationsService,
        LicensesService,
        ProductsService,
        SymezaService,
        AutoUpdateService,
        CustomerService,
        AccountsService
    }
}
