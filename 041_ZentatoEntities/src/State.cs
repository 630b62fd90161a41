namespace Zentato.Entities
{
    /// <summary>
    /// State of a country (StateConfiguration).
    /// </summary>
    public class State
    {
        public int StateId { get; set; }
        public string StateCode { get; set; }
        public string Name { get; set; }
        public int CountryId { get; set; }
        public virtual Country Country { get; set; }
    }
}
