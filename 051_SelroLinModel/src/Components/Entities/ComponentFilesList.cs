/*
 * Lists a component's files for XmlSerializer: scalar properties become child elements named after
 * themselves, except ComponentId, which is written as ComponentID, and the files go inside a
 * ComponentFiles element as File entries.
 */
using System.Collections.Generic;




using System.Xml.Serialization;


namespace SelroLin.Model.Components.Entities

{
    public class ComponentFilesList

    {

        public string Name { get; set; }


        [XmlElement("ComponentID")]

        public int ComponentId { get; set; }

        public int PublicationId { get; set; }

        public string PublicationVersion { get; set; }

        public string ComponentType { get; set; }

        public string RequestId { get; set; }

        public string BasePath { get; set; }

        public string SourceFolder { get; set; }


        [XmlArrayItem("File", typeof(ComponentFile))]

        [XmlArray("ComponentFiles")]

        public List<ComponentFile> ComponentFiles { get; set; }



    }

}
