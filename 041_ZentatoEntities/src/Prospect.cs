namespace Zentato.Entities
{
    /// <summary>
    /// Prospective customer; its fields match those of Account (ProspectConfiguration).
    /// </summary>
    public class Prospect
    {
        public int ProspectId { get; set; }
        public string Identification { get; set; }
        public string Nif { get; set; }
        public string AccountType { get; set; }
        public string TradingName { get; set; }
        public string Name { get; set; }
        public string StateInscription { get; set; }
        public string Fax { get; set; }
        public string Phone { get; set; }
        public string CellPhone { get; set; }
        public string PhoneCommercial { get; set; }
        public string ContactOriginComplement { get; set; }
        public string ContactOrigin { get; set; }
        public string Observation { get; set; }
        public string Site { get; set; }
        public string VipId { get; set; }
        public string ContactName { get; set; }
        public string ContactEmail { get; set; }
        public string ShippingContactName { get; set; }
        public string ShippingContactEmail { get; set; }
        public string BillingContactName { get; set; }
        public string BillingContactEmail { get; set; }
    }
}
