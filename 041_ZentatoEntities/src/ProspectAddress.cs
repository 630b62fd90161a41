namespace Zentato.Entities
{
    /// <summary>
    /// Address owned by one prospect through ProspectId. The shared address fields come from
    /// Address.
    /// </summary>
    public class ProspectAddress : Address
    {
        public int ProspectId { get; set; }
        public virtual Prospect Prospect { get; set; }
    }
}
