namespace Zentato.Entities
{
    /// <summary>
    /// Licence of a serial number: the ERP product it licenses and its current contract.
    /// </summary>
    public class License
    {
        public string SerialNumber { get; set; }
        public int ERPProductId { get; set; }
        public Contract CurrentContract { get; set; }
    }
}
