/*
 * Collects every property of five WMI classes plus an EnvironmentInfo snapshot and turns them into
 * XML text, which LogHelper sends. LoadInformations must be called first; until then both
 * properties are null and XmlSerializer leaves them out. Each WMI instance becomes a Class element
 * holding Property elements whose Key and Value are attributes.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Identifiers.Entities
{
    public class HardwareInfo
    {
        /// <summary>
        /// It contains the list of Wmi Classes.
        /// As Example: Win32_Processor, Win32_BIOS, Win32_LogicalDisk ...
        /// </summary>
        [XmlArray("WmiClasses")]
        [XmlArrayItem("Class")]
        public List<WmiClass> WmiClasses { get; set; }

        /// <summary>
        /// It contains the Informations about the current enviroment
        /// </summary>
        public EnvironmentInfo EnviromnentInfo { get; set; }

        /// <summary>
        /// Load all informations 
        /// </summary>
        public void LoadInformations()
        {
            // A null property list makes ConstructSelect emit SELECT *, so every property of every
            // instance is captured.
            List<WmiClass> bios = WmiHelper.GetWmiClasses("Win32_BIOS", null);

            List<WmiClass> processor = WmiHelper.GetWmiClasses("Win32_Processor", null);

            List<WmiClass> baseBoard = WmiHelper.GetWmiClasses("Win32_BaseBoard", null);

            List<WmiClass> logicalDisk = WmiHelper.GetWmiClasses("Win32_LogicalDisk", null);

            List<WmiClass> diskDrive = WmiHelper.GetWmiClasses("Win32_DiskDrive", null);

            // A new list replaces any earlier one, so calling LoadInformations again refreshes the
            // data rather than appending to it. Classes keep the order BIOS, processor, base
            // board, logical disk, disk drive.
            WmiClasses = new List<WmiClass>();

            WmiClasses.AddRange(bios);

            WmiClasses.AddRange(processor);

            WmiClasses.AddRange(baseBoard);

            WmiClasses.AddRange(logicalDisk);

            WmiClasses.AddRange(diskDrive);

            EnviromnentInfo = new EnvironmentInfo();
        }

        /// <summary>
        /// To string
        /// </summary>
        public override string ToString()
        {
            XmlSerializer xmlSerializer = new XmlSerializer(this.GetType());

            StringWriter stringWriter = new StringWriter();

            xmlSerializer.Serialize(stringWriter, this);

            return stringWriter.ToString();
        }

        /// <summary>
        /// To XElement
        /// </summary>
        public XElement ToXElement()
        {
            // Serializes and then reparses on every call.
            return XElement.Parse(ToString());
        }
    }
}
