namespace Zentato.Entities
{
    /// <summary>
    /// Contact that belongs to one prospect. The contact fields come from Contact.
    /// </summary>
    public class ProspectContact : Contact
    {
        public int ProspectId { get; set; }
        public virtual Prospect Prospect { get; set; }
    }
}
