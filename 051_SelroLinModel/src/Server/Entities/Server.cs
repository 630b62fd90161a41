/*
 * Server entity with a read-only id, name, URI, storage values, primary flag and priority, built
 * either directly or from a ServerGetResponse.
 */
using SelroLin.Model.Server.DTOs;

namespace SelroLin.Model.Server.Entities
{
    public class Server
    {
        public int? ServerId { get; }
        public string Name { get; }
        public string Uri { get; }
        public string StorageFiles { get; }
        public string StorageList { get; }
        public bool? IsPrimary { get; }
        public int? Priority { get; }

        public Server(int? serverId, string name, string uri, string storageFiles, string storageList, bool? isPrimary, int? priority)
        {
            this.ServerId = serverId;
            this.Name = name;
            this.Uri = uri;
            this.StorageFiles = storageFiles;
            this.StorageList = storageList;
            this.IsPrimary = isPrimary;
            this.Priority = priority;
        }

        /// <summary>
        /// Copies every field except ServerErrors, placing IsPrimary and Priority in this
        /// constructor's isPrimary-then-priority order. A null response throws
        /// NullReferenceException.
        /// </summary>
        public Server(ServerGetResponse serverGetResponse)
               : this(serverGetResponse.ServerId, serverGetResponse.Name, serverGetResponse.Uri, serverGetResponse.StorageFiles, serverGetResponse.StorageList, serverGetResponse.IsPrimary, serverGetResponse.Priority)
        { }

    }
}
