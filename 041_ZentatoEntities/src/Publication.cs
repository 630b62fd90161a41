using System.Collections.Generic;

namespace Zentato.Entities
{
    /// <summary>
    /// Publication and the servers that hold it (PublicationServerConfiguration).
    /// </summary>
    public class Publication
    {
        public int PublicationId { get; set; }
        public virtual ICollection<PublicationServer> PublicationsServers { get; set; }
    }
}
