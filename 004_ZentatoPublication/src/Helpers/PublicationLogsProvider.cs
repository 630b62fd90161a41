/*
 * Collects publication log entries in memory in one process-wide instance. Callers add entries
 * through InsertPublicationLog and read them all through GetPublicationLogs.
 */
using Zentato.Entities;
using Zentato.Entities.Enums;
using System;
using System.Collections.Generic;

namespace Zentato.Publication.Helpers
{
    public class PublicationLogsProvider
    {
        private static PublicationLogsProvider _publicationLogsProvider { get; set; }
        private List<PublicationLog> _publicationLogs { get; set; }

        private PublicationLogsProvider()
        {
            _publicationLogs = new List<PublicationLog>();
        }

        /// <summary>
        /// Created on first use and shared by all callers after that.
        /// </summary>
        public static PublicationLogsProvider GetInstance()
        {
            if (_publicationLogsProvider == null)
            {
                _publicationLogsProvider = new PublicationLogsProvider();
            }

            return _publicationLogsProvider;
        }

        public List<PublicationLog> GetPublicationLogs()
        {
            // Returns the live list, not a copy, so callers' changes affect the stored logs.
            return _publicationLogs;
        }

        /// <summary>
        /// The enum value's name is stored as text, with the local time of the call as the creation
        /// date.
        /// </summary>
        public void InsertPublicationLog(ePublicationLogTypes type, string description = null)
        {
            PublicationLog publicationLog = new PublicationLog()
            {
                LogType = type.ToString(),
                Description = description,
                CreationDate = DateTime.Now
            };
            _publicationLogs.Add(publicationLog);
        }
    }
}
