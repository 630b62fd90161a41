using System.Collections.Generic;

namespace Zentato.Entities
{
    /// <summary>
    /// Server that publications are synchronised to (ServerConfiguration).
    /// </summary>
    public class Server
    {
        public int ServerId { get; set; }
        public string Name { get; set; }
        public string Uri { get; set; }
        public string StorageFiles { get; set; }
        public string StorageList { get; set; }
        public int PriorityID { get; set; }
        public virtual ICollection<PublicationServer> PublicationsServers { get; set; }
    }
}
