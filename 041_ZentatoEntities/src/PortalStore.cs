/*
 * Store record holding its CountryId, currency, default UI culture and partnership id.
 * ConversionFactor is paired with ConversionCurrencyId, and nothing here applies the factor.
 */
namespace Zentato.Entities
{
    public class PortalStore
    {
        public int PortalStoreId { get; set; }
        public int CountryId { get; set; }
        public int CurrencyId { get; set; }
        public string DefaultUICulture { get; set; }
        public decimal ConversionFactor { get; set; }
        public int ConversionCurrencyId { get; set; }
        public string Name { get; set; }
        public int IntegratorPartnershipId { get; set; }
    }
}
