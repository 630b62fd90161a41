/*
 * Describes one installed component in a form that XmlSerializer writes as attributes, and keeps
 * its date twice: as a DateTime? that is not serialized and as an UpdateDate string that is.
 * GetUpdateDate keeps the two in step by parsing UpdateDate into Date when it holds text and then
 * rewriting UpdateDate from Date, so it has to be called after deserialization to restore Date.
 * The constructors fill the identifiers and then call it, and GetListName builds a key from the
 * library and component ids.
 */
using Newtonsoft.Json;

using SelroLin.Model.Components.Enums;

using System;





using System.Xml.Serialization;


namespace SelroLin.Model.Commom.Entities

{
    public class ComponentControl

    {

        [XmlAttribute]

        public int PublicationId { get; set; }


        [XmlAttribute]

        public int ComponentId { get; set; }


        [XmlAttribute]

        public string LibraryId { get; set; }


        [XmlAttribute]

        public string ComponentType { get; set; }


        [XmlIgnore]

        public string Name { get; set; }


        [XmlAttribute]

        public string ComponentName { get; set; }


        [XmlAttribute]

        public string Version { get; set; }


        [XmlIgnore]

        public DateTime? Date { get; set; }


        [XmlAttribute]

        public string UpdateDate { get; set; }

        /// <summary>
        /// Needed by XmlSerializer; Date stays null until GetUpdateDate runs.
        /// </summary>
        public ComponentControl() { }

        public ComponentControl(int componentId, string componentName, string componentType, string library)

        {

            ComponentId = componentId;

            ComponentName = componentName;

            ComponentType = componentType;

            LibraryId = library;

            GetUpdateDate();

        }


        /// <summary>
        /// A non-empty updateDate is converted into Date and then written back into UpdateDate in
        /// the current culture's format; an empty one leaves both unset.
        /// </summary>
        public ComponentControl(int componentId, int publicationId, string componentName, string componentType, string libraryId, string version, string updateDate)

        {

            ComponentId = componentId;

            PublicationId = publicationId;

            ComponentName = componentName;

            ComponentType = componentType;

            LibraryId = libraryId;

            Version = version;

            if (!string.IsNullOrEmpty(updateDate))

            {

                SetUpdateDate(updateDate);

                GetUpdateDate();

            }

        }

        public ComponentControl(int publicationId,
            int componentId,
            string libraryId,
            string componentType,
            string componentName,
            string version,
            DateTime? date)

        {

            PublicationId = publicationId;

            ComponentId = componentId;

            LibraryId = libraryId;

            ComponentType = componentType;

            GetListName();

            ComponentName = componentName;

            Version = version;

            Date = date;

            GetUpdateDate();

        }


        public string GetListName()

        {

            // ComponentType is compared with enum member names, so it must hold text such as
            // "Library" and must not be null; the System type needs a non-empty LibraryId, while
            // the library types take the prefix regardless.
            if ((!string.IsNullOrEmpty(LibraryId) && ComponentType.Equals(eComponentType.System.ToString()))

                || ComponentType.Equals(eComponentType.Library.ToString())

                || ComponentType.Equals(eComponentType.AuthRequiredLibrary.ToString()))

            {

                // For example, LibraryId "L1", ComponentId 42 and type Library give "L1_42"; an
                // empty LibraryId with type Library gives "_42".
                return LibraryId + '_' + ComponentId.ToString();

            }


            return ComponentId.ToString();

        }


        public void GetUpdateDate()

        {

            if (!string.IsNullOrEmpty(UpdateDate))

            {

                Date = DateTime.Parse(UpdateDate);

            }


            // Date is used as the source only when UpdateDate was empty; otherwise the parsed
            // value is written back, so the string is normalized to DateTime.ToString output.
            UpdateDate = Date != null ? Date.Value.ToString() : string.Empty;

        }


        public void SetUpdateDate(string date)

        {

            Date = Convert.ToDateTime(date);

        }


        public void SetComponentId(int componentId)

        {

            ComponentId = componentId;

        }


        public void SetComponentName(string componentName)

        {

            ComponentName = componentName;

        }


        public void SetComponentType(string componentType)

        {

            ComponentType = componentType;

        }


        public void SetLibrary(string library)

        {

            LibraryId = library;

        }


        public void SetPublicationId(int publicationId)

        {

            PublicationId = publicationId;

        }


        public void SetVersion(string version)

        {

            Version = version;

        }


        public void SetDate(DateTime? date)

        {

            Date = date;

        }

    }

}
