namespace Zentato.Entities
{
    /// <summary>
    /// System that a behavior links to, stored in the Systems table (SystemBehaviorConfiguration).
    /// </summary>
    public class SystemBehavior
    {
        public int SystemId { get; set; }
        public string SystemKey { get; set; }
        public string Description { get; set; }
        public bool NeedAccount { get; set; }
    }
}
