/*
 * XML list of the files in one component publication: ids, name and version as attributes, and the
 * files as File elements inside ComponentFiles.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SelroLin.Model.Updates.Entities
{
    public class UpdateFilesList
    {
        [XmlAttribute]
        public int PublicationId { get; set; }
        [XmlAttribute]
        public int ComponentId { get; set; }
        [XmlAttribute]
        public string ComponentName { get; set; }
        [XmlAttribute]
        public string Version { get; set; }
        [XmlArray("ComponentFiles")]
        [XmlArrayItem("File", typeof(UpdateComponentFile))]
        public List<UpdateComponentFile> ComponentFiles { get; set; }
        /// <summary>
        /// Leaves ComponentFiles null; the other constructor starts it as an empty list, so files
        /// can be added right away.
        /// </summary>
        public UpdateFilesList() { }
        public UpdateFilesList(int componentId, string componentName, int publicationId, string version)
        {
            ComponentId = componentId;
            ComponentName = componentName;
            PublicationId = publicationId;
            Version = version;
            ComponentFiles = new List<UpdateComponentFile>();
        }

    }
}
