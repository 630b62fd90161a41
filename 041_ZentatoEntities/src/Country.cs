namespace Zentato.Entities
{
    /// <summary>
    /// Country with its code (CountryConfiguration).
    /// </summary>
    public class Country
    {
        public int CountryId { get; set; }
        public string CountryCode { get; set; }
        public string Name { get; set; }
    }
}
