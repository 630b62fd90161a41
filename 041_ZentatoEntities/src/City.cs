namespace Zentato.Entities
{
    /// <summary>
    /// City of a state (CityConfiguration).
    /// </summary>
    public class City
    {
        public int CityId { get; set; }
        public string CityCode { get; set; }
        public string Name { get; set; }
        public int StateId { get; set; }
        public virtual State State { get; set; }
    }
}
