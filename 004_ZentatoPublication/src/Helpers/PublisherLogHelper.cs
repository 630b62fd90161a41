/*
 * Keeps a list of publisher log entries and saves all of them as UTF-8 XML each time an entry is
 * added or changed. The path constructor loads the existing file if there is one, otherwise starts
 * empty, and creates the folder so later saves can write. The same class is the XML root, with the
 * entries held in the Logs array.
 */
using Symeza.DataAccess.Infrastructure;
using Zentato.Publication.Entities;
using SelroLin.Components.Enums;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Xml.Serialization;

namespace Zentato.Publication.Helpers
{
    public class PublisherLogHelper
    {
        private string _filePath;
        /// <summary>
        /// Not used by any method here.
        /// </summary>
        private ResourceManager _resourceManger = new ResourceManager(typeof(Resources.PublicationResources));
        [XmlArrayItem("Log", typeof(PublisherLog))]
        [XmlArray("Logs")]
        public List<PublisherLog> Logs { get; set; }

        /// <summary>
        /// XML serialization needs this constructor; an instance built this way has no file path,
        /// so the path constructor copies only its Logs.
        /// </summary>
        public PublisherLogHelper()
        {

        }

        public PublisherLogHelper(string filePath)
        {
            _filePath = filePath;

            if (File.Exists(filePath))
            {
                var log = XmlObjectSerializer<PublisherLogHelper>.Load(filePath);
                Logs = log.Logs;

            }
            else
            {
                Logs = new List<PublisherLog>();
            }

            // The folder is ensured even when a log was loaded, so every later save has somewhere
            // to write.
            if (!Directory.Exists(Path.GetDirectoryName(_filePath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_filePath));
            }
        }

        /// <summary>
        /// Records the current local time as the entry's value and saves at once.
        /// </summary>
        public void Register(eLogDataType code)
        {
            PublisherLog logEntry = new PublisherLog
            {
                Value = DateTime.Now.ToString(),
                LogType = code
            };

            this.Logs.Add(logEntry);
            XmlObjectSerializer<PublisherLogHelper>.Save(this, _filePath, System.Text.Encoding.UTF8);
        }

        /// <summary>
        /// Adds nothing; it only writes the current list, for example after callers change Logs
        /// directly.
        /// </summary>
        public void Register()
        {
            XmlObjectSerializer<PublisherLogHelper>.Save(this, _filePath, System.Text.Encoding.UTF8);
        }

        /// <summary>
        /// Appends a numeric entry even if the code already exists, then saves.
        /// </summary>
        public void Register(eLogDataType code, long value)
        {
            PublisherLog logEntry = new PublisherLog
            {
                LogType = code,
                Value = value.ToString()
            };

            this.Logs.Add(logEntry);
            XmlObjectSerializer<PublisherLogHelper>.Save(this, _filePath, System.Text.Encoding.UTF8);
        }

        /// <summary>
        /// Sets every entry with this code to the value, or appends one through Register if none
        /// exists. For example, two entries of a code both become "42".
        /// </summary>
        public void Update(eLogDataType code, long value)
        {
            var currentLog = Logs.FirstOrDefault(l => l.LogType == code);
            if (currentLog == null)
            {
                this.Register(code, value);
                return;
            }
            this.Logs.ForEach(l =>
            {
                if (l.LogType != code)
                {
                    return;
                }
                l.Value = value.ToString();
            });

            XmlObjectSerializer<PublisherLogHelper>.Save(this, _filePath, System.Text.Encoding.UTF8);
        }
    }
}
