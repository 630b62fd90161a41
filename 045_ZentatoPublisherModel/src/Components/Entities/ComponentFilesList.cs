/*
 * XML-serializable description of a component's files for one publication: the component's
 * identity, a request id, its folders and a list of ComponentFile entries. The parameterless
 * constructor lets XmlSerializer create instances, and the other two constructors fill different
 * subsets of the values. Setters then add the base path, request id, constraints and source
 * folder. Constrains exists only in memory.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Zentato.Publisher.Model.Commom.Entities;

namespace Zentato.Publisher.Model.Components.Entities
{
    public class ComponentFilesList
    {
        #region Properties

        public string Name { get; set; }

        /// <summary>
        /// Written as a ComponentID element; the untagged properties use their own names as element
        /// names.
        /// </summary>
        [XmlElement("ComponentID")]
        public int ComponentId { get; set; }
        public int PublicationId { get; set; }
        public string PublicationVersion { get; set; }

        public string ComponentType { get; set; }
        public string RequestId { get; set; }

        public string BasePath { get; set; }
        public string SourceFolder { get; set; }

        /// <summary>
        /// Excluded from XML, so after deserialization Constrains is null until SetConstrains is
        /// called.
        /// </summary>
        [XmlIgnore]
        public PublisherFileConstrains Constrains { get; set; }

        [XmlArrayItem("File", typeof(ComponentFile))]
        [XmlArray("ComponentFiles")]
        public List<ComponentFile> ComponentFiles {get;set;}
        #endregion

        #region Constructors

        public ComponentFilesList()
        {
        }

        /// <summary>
        /// Leaves ComponentFiles null and PublicationId 0, so callers that add files must create
        /// the list first.
        /// </summary>
        public ComponentFilesList(
            string name,
            int componentId,
            string componentType)
        {
            this.Name = name;
            this.ComponentId = componentId;
            this.ComponentType = componentType;
        }
        /// <summary>
        /// Fills everything except PublicationVersion and Constrains. componentFiles is stored as
        /// the same list instance, so later changes the caller makes to that list show up here.
        /// </summary>
        public ComponentFilesList(
            
            string requestId,
            int publicationId,
            string componentType,
            int componentId,
            string name,            
            string sourceFolder,
            string basePath,
            List<ComponentFile> componentFiles)
        {
            this.Name = name;
            this.ComponentId = componentId;
            this.PublicationId = publicationId;
            this.ComponentType = componentType;
            this.RequestId = requestId;
            this.BasePath = basePath;
            this.SourceFolder = sourceFolder;
            this.ComponentFiles = componentFiles;
        }
        #endregion
        #region Method

        public void SetBasePath(string basePath)
        {
            this.BasePath = basePath;
        }

        public void SetRequestId(string requestId)
        {
            this.RequestId = requestId;
        }
        
        public void SetConstrains(PublisherFileConstrains constrains)
        {
            this.Constrains = constrains;
        }

        public void SetSourceFolder(string sourceFolder)
        {
            this.SourceFolder = sourceFolder;
        }
        #endregion       
    }
}
