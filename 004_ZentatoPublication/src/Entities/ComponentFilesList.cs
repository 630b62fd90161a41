/*
 * Holds the file list of one component publication and filters it using constraints taken from the
 * configuration file when the object is built. Every addition, whether through AddComponentFiles,
 * AddComponentFile or the ComponentFiles setter, prunes the whole list by the ignore rules and
 * then clears FileIsToUpdate on entries in the not-update list. Callers can prune further with
 * RemoveIgnoredDirectories, and SaveControlList writes the object as XML under a folder named
 * after the component.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Zentato.Publication.Entities.Configurations;
using Symeza.DataAccess.Infrastructure;
using Zentato.Publication.Helpers;
using System.IO;

namespace Zentato.Publication.Entities
{
    public class ComponentFilesList
    {
        private string _name;
        private int _componentId;
        private int _publicationId;
        private string _publicationVersion;
        private string _componentType;
        private string _requestId;
        private string _basePath;
        private string _sourceFolder;
        private List<ComponentFile> _componentFiles;
        private PublisherFileConstrains _constrains;

        /// <summary>
        /// Constraints are read here only; Constrains is XmlIgnore, so they are never saved with
        /// the list, and a loaded list gets them again from this constructor.
        /// </summary>
        public ComponentFilesList()
        {
            _constrains = ConfigFileHelper.GetInstance().ConfigFile;
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public int ComponentID
        {
            get { return _componentId; }
            set { _componentId = value; }
        }
        public int PublicationId
        {
            get { return _publicationId; }
            set { _publicationId = value; }
        }
        public string PublicationVersion
        {
            get { return _publicationVersion; }
            set { _publicationVersion = value; }
        }
        public string ComponentType
        {
            get { return _componentType; }
            set { _componentType = value; }
        }
        public string RequestId
        {
            get { return _requestId; }
            set { _requestId = value; }
        }
        public string BasePath
        {
            get { return _basePath; }
            set { _basePath = value; }
        }
        public string SourceFolder
        {
            get { return _sourceFolder; }
            set { _sourceFolder = value; }
        }
        
        /// <summary>
        /// Assigning this property goes through AddComponentFiles, so it appends to an existing
        /// list instead of replacing it, and the filters run again.
        /// </summary>
        [XmlArrayItem("File", typeof(ComponentFile))]
        [XmlArray("ComponentFiles")]
        public List<ComponentFile> ComponentFiles
        {
            get { return _componentFiles; }
            set
            {
                AddComponentFiles(value);
            }
        }
        
        [XmlIgnore]
        public PublisherFileConstrains Constrains
        {
            get { return _constrains; }
        }

        #region Functions

        public void AddComponentFiles(List<ComponentFile> componentFiles)
        {
            if (_componentFiles == null)
            {
                // The first list is kept as the same object, so files pruned later are also gone
                // from the caller's list.
                _componentFiles = componentFiles;
            }
            else
            {

                // Once a list exists, a null argument makes AddRange throw.
                _componentFiles.AddRange(componentFiles);
            }
            // Both steps run over the whole list each time, not just the added items.
            RemoveItemsToIgnore();
            FixItemsForUpdate();
        }

        /// <summary>
        /// The list must already exist, from AddComponentFiles or the ComponentFiles setter,
        /// because the file is added to it directly.
        /// </summary>
        public void AddComponentFile(ComponentFile componentFile)
        {
            _componentFiles.Add(componentFile);
            RemoveItemsToIgnore();
            FixItemsForUpdate();
        }

        public void SaveControlList(string basePath, string fileName)
        {
            // For example, basePath "C:\pub", Name "Core" and fileName "list.xml" give
            // "C:\pub\Core\list.xml", and the Core folder is created if it is missing.
            string filePath = Path.Combine(basePath, this.Name, fileName);
            if (!Directory.Exists(Path.GetDirectoryName(filePath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            }
            XmlObjectSerializer<ComponentFilesList>.Save(this, filePath);
        }


        /// <summary>
        /// Removes each file whose RelativePath starts with one of the given directories, ignoring
        /// case, trying each directory as given and with backslashes turned into forward slashes.
        /// </summary>
        public void RemoveIgnoredDirectories(List<string> relativeDirectories)
        {
            var newComponentfiles = new List<ComponentFile>();
            
            // Matches are collected first and removed afterwards; a file hit by two directories is
            // listed twice, and the second Remove finds nothing.
            foreach (string directory in relativeDirectories)
            {
                // This is a plain prefix test, so "bin" also matches "binaries/x.dll".
                var componentFilesFound = _componentFiles.Where(f => f.RelativePath.StartsWith(directory, System.StringComparison.OrdinalIgnoreCase) ||
                                                                     f.RelativePath.StartsWith(directory.Replace("\\","/"),System.StringComparison.OrdinalIgnoreCase));
                newComponentfiles.AddRange(componentFilesFound);
            }
            
            newComponentfiles.ForEach(c => _componentFiles.Remove(c));
        }


        /// <summary>
        /// The configuration must supply all three ignore lists, since each one is iterated without
        /// a null check.
        /// </summary>
        private void RemoveItemsToIgnore()
        {
            var newComponentfiles = new List<ComponentFile>();
            foreach (Extension item in Constrains.IgnoredItems.Extensions)
            {
                var allowedComponents = new List<string>();
                // AllowedComponents is a semicolon list of component IDs. With "12;15" and
                // ComponentID 15 this rule removes nothing; otherwise it drops files whose Name
                // ends with the rule text.
                if (item.AllowedComponents != null)
                {
                    allowedComponents = item.AllowedComponents.Split(';').ToList();
                }
                var componentFilesFound = _componentFiles.Where(f => !allowedComponents.Contains(this.ComponentID.ToString()) && f.Name.EndsWith(item.Name, System.StringComparison.OrdinalIgnoreCase));
                newComponentfiles.AddRange(componentFilesFound);
            }

            foreach (IgnoredFile item in Constrains.IgnoredItems.Files)
            {

                // A rule without ComponentType applies to every component; otherwise it must equal
                // this ComponentType exactly, including case.
                var componentFilesFound = _componentFiles.Where(f => (item.ComponentType == null || item.ComponentType.Equals(this.ComponentType)) && f.Name.EndsWith(item.Name,System.StringComparison.OrdinalIgnoreCase));
                newComponentfiles.AddRange(componentFilesFound);
            }

            foreach (IgnoredDirectories item in Constrains.IgnoredItems.Directories)
            {
                // Directory rules match by prefix, also trying the rule with forward slashes
                // turned into backslashes, which is the reverse of RemoveIgnoredDirectories.
                var componentFilesFound = _componentFiles.Where(f => (item.ComponentType == null || item.ComponentType.Equals(this.ComponentType)) && (f.RelativePath.StartsWith(item.Name, System.StringComparison.OrdinalIgnoreCase) ||
                                                                                                                                                               f.RelativePath.StartsWith(item.Name.Replace("/", "\\"),System.StringComparison.OrdinalIgnoreCase)));
                newComponentfiles.AddRange(componentFilesFound);
            }
            
            newComponentfiles.ForEach(c => _componentFiles.Remove(c));
        }
        
        /// <summary>
        /// Only ever clears FileIsToUpdate; files no rule matches keep the value they already had.
        /// </summary>
        private void FixItemsForUpdate()
        {
            foreach (NotUpdateItem item in Constrains.NotUpdateList)
            {
                ComponentFiles.ForEach(f => UpdateFileIsToUpdate(f, item));
            }
        }

        private static void UpdateFileIsToUpdate(ComponentFile compFile, NotUpdateItem item)
        {
            // A rule name of "*" matches any file name, but the relative path must still equal the
            // rule's, ignoring case.
            if (compFile.Name.Equals(item.Name, System.StringComparison.InvariantCultureIgnoreCase) || "*".Equals(item.Name))
            {
                if (compFile.RelativePath.Equals(item.RelativePath, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    compFile.FileIsToUpdate = false;
                }
            }
        }

        #endregion
    }
}
