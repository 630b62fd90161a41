/*
 * XML list of component publication files with the same shape as UpdateFilesList but only a
 * parameterless constructor, so ComponentFiles is null until assigned or deserialized.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SelroLin.Model.Updates.Entities
{
    public class UpdaterFilesList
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

        public UpdaterFilesList() { }
    }
}
