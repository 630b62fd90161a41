using System.IO;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;
using Symeza.Entities.Enums;

namespace Symeza.Entities
{
    /// <summary>
    /// A downloadable media item that knows its location on the server and what product and version
    /// it belongs to.
    /// </summary>
    [DataContract]
    public class Media
    {
        [DataMember]
        [DataBaseColumnMap("mediaID")]
        public int MediaID { get; set; }

        [DataBaseColumnMap("productKey")]
        [DataMember]
        public string ProductKey { get; set; }

        [DataBaseColumnMap("version")]
        [DataMember]
        public string Version { get; set; }

        [DataBaseColumnMap("serverType")]
        [DataMember]
        public string ServerType { get; set; }

        [DataBaseColumnMap("baseUrl")]
        [DataMember]
        public string BaseUrl { get; set; }

        [DataBaseColumnMap("relativeUrl")]
        [DataMember]
        public string RelativeUrl { get; set; }

        [DataMember]
        [DataBaseColumnMap("productName")]
        public string ProductName { get; set; }

        [DataMember]
        [DataBaseColumnMap("publicationName")]
        public string PublicationName { get; set; }

        [DataBaseColumnMap("componentName")]
        [DataMember]
        public string ComponentName { get; set; }

        [DataBaseColumnMap("productType")]
        [DataMember]
        public eProductType ProducType { get; set; }

        /// <summary>
        /// Its setter does nothing, so it is computed and sent but never read from the database.
        /// </summary>
        [DataMember]
        public string Url
        {
            // Path.Combine joins with backslashes, so they are turned into forward slashes. For
            // example, base "files", relative "media", product "p1" and publication "a.zip" give
            // "files/media/p1/a.zip". A null part is treated as empty.
            get { return Path.Combine(Path.Combine(BaseUrl ?? string.Empty, RelativeUrl ?? string.Empty), Path.Combine(ProductName ?? string.Empty, PublicationName ?? string.Empty)).Replace(@"\", "/"); }
            private set { }
        }
    }
}
