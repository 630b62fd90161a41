/*
 * A repository with a description and a list of ContentRepository entries, each entry pairing a
 * culture string with its text.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract]
    public class ContentRepository
    {
        [DataBaseColumnMap("contentRepositoryID")]
        [DataMember]
        public int ContentRepositoryID { get; set; }

        [DataBaseColumnMap("culture")]
        [DataMember]
        public string Culture { get; set; }

        [DataMember]
        [DataBaseColumnMap("text")]
        public string Text { get; set; }
    }

    [DataContract]
    public class Repository
    {
        [DataMember]
        [DataBaseColumnMap("repositoryID")]
        public int RepositoryID { get; set; }

        [DataMember]
        [DataBaseColumnMap("description")]
        public string Description { get; set; }

        /// <summary>
        /// ContentsRepository has no column tag and no initializer, so it is null until assigned;
        /// it is serialized but not tagged with a column.
        /// </summary>
        [DataMember]
        public List<ContentRepository> ContentsRepository { get; set; }
    }
}
