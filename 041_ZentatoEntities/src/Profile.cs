namespace Zentato.Entities
{
    /// <summary>
    /// Access profile that a behavior links to (ProfileConfiguration).
    /// </summary>
    public class Profile
    {
        public int ProfileId { get; set; }
        public string ProfileKey { get; set; }
        public string Description { get; set; }
        public bool IsInternal { get; set; }
    }
}
