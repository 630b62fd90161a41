/*
 * XML-serializable description of one component's installed files, which PackageDownloadUpdate
 * reads as the local control list. PublicationId, ComponentId, ComponentName and Version are
 * written as attributes of the root element. The files are written as a ComponentFiles element
 * with one File child per UpdateComponentFile.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SelroLin.Components
{
    public class UpdateFilesList
    {
        #region Fields

        private int _publicationId;
        private int _componenteId;
        private string _componentName;
        private string _version;
        private List<UpdateComponentFile> _componenFiles;

        #endregion

        #region Public Properties

        [XmlAttribute]
        public int PublicationId
        {
            get
            {
                return this._publicationId;
            }
            set
            {
                this._publicationId = value;
            }
        }

        [XmlAttribute]
        public int ComponentId
        {
            get
            {
                return this._componenteId;
            }
            set
            {
                this._componenteId = value;
            }
        }

        [XmlAttribute]
        public string ComponentName
        {
            get
            {
                return this._componentName;
            }
            set
            {
                this._componentName = value;
            }
        }

        [XmlAttribute]
        public string Version
        {
            get
            {
                return this._version;
            }
            set
            {
                this._version = value;
            }
        }

        /// <summary>
        /// Null unless set. PackageDownloadUpdate treats null or empty as no installed files and
        /// lists every flagged publication file; otherwise it matches each entry's RelativeFilePath
        /// and MD5 against the publication.
        /// </summary>
        [XmlArrayItem("File", typeof(UpdateComponentFile))]
        [XmlArray("ComponentFiles")]
        public List<UpdateComponentFile> ComponentFiles
        {
            get
            {
                return this._componenFiles;
            }
            set
            {
                this._componenFiles = value;
            }
        }

        #endregion

        }
    }
