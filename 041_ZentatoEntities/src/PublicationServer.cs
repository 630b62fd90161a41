using System;

namespace Zentato.Entities
{
    /// <summary>
    /// Link between a publication and a server, with the time of its synchronisation
    /// (PublicationServerConfiguration).
    /// </summary>
    public class PublicationServer
    {
        public int PublicationId { get; set; }
        public int ServerId { get; set; }
        public DateTime SyncDate { get; set; }
        public virtual Publication Publication { get; set; }
        public virtual Server Server { get; set; }
    }
}
