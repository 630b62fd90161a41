/*
 * Fills in Log entries, merges their key/value LogData so that each data type appears once, and
 * sends the entries out. A log is either posted as JSON through LogRepository to a service base
 * URI, optionally with credentials and the loaded proxy settings, or saved to and read from an XML
 * file. ConstructLog should come first, because it replaces LogDatas; Add and AddRange then merge
 * into that list.
 */
using System;
using System.Collections.Generic;
using Zentato.Entities;
using Zentato.Entities.Enums;
using System.Net;
using Zentato.Net.Proxy;
using System.Net.Http;
using Symeza.DataAccess.Infrastructure;
using Symeza.DataAccess.Services;

namespace Zentato.Resources.LogLayer
{
    public static class LogExtensions
    {
        public static void ConstructLog(
            this Log log,
            eLogSource source,
            eLogType type,
            string message,
            List<LogData> logData = null)
        {
            log.Date = DateTime.Now;
            log.LogSourceId = (int)source;
            log.LogTypeId = (int)type;
            log.Message = message;
            // Replaces any existing list, so data added before ConstructLog is lost; the supplied
            // items are then merged through AddRange, which collapses duplicates.
            log.LogDatas = new List<LogData>();

            if (logData != null)
                log.AddRange(logData);

        }

        public static void Add(this Log log, LogDataType logDataType, string value)
        {
            var logData = new LogData { LogDataType = logDataType, Value = value };
            log.Add(logData);
        }

        public static void Add(this Log log, string logDataType, string value)
        {
            // Only the description is set, so this entry can match an existing one by its
            // description text.
            var logData = new LogData { LogDataType = new LogDataType { Description = logDataType }, Value = value };
            log.Add(logData);
        }

        /// <summary>
        /// Merges one entry: an existing entry with the same nonzero LogDataTypeId, or with an
        /// equal LogDataType description, takes the new value in place, and otherwise the entry is
        /// appended. For example, with Host=a present, adding Host=b leaves a single entry Host=b.
        /// </summary>
        public static void Add(this Log log, LogData logData)
        {
            if (log.LogDatas == null)
                log.LogDatas = new List<LogData>();

            var found = false;

            foreach (var ld in log.LogDatas)
            {
                if (ld.LogDataTypeId != 0 && ld.LogDataTypeId == logData.LogDataTypeId)
                {
                    ld.Value = logData.Value;
                    // On an id match the type object is dropped, so only the id identifies the
                    // type from then on.
                    ld.LogDataType = null;
                    found = true;
                    break;
                }
                else if (ld.LogDataType != null && logData.LogDataType != null)
                {
                    if ((ld.LogDataType.Description == logData.LogDataType.Description) || (ld.LogDataTypeId != 0 && ld.LogDataTypeId == logData.LogDataTypeId))
                    {
                        ld.Value = logData.Value;
                        found = true;
                        break;
                    }
                }
            }

            if (!found)
                log.LogDatas.Add(logData);
        }

        /// <summary>
        /// The list must not be null; ConstructLog checks this before calling. Each item goes
        /// through Add, so duplicates within the list are merged too.
        /// </summary>
        public static void AddRange(this Log log, List<LogData> logData)
        {
            logData.ForEach(l => log.Add(l));
        }

        /// <summary>
        /// Uses a default JSON requester; PostLog swallows failures, so the caller is never told
        /// whether the log was stored.
        /// </summary>
        public static void Register(this Log log, string serviceBaseUri)
        {
            var repo = new LogRepository(new WebApiRequester(Symeza.DataAccess.Enums.eMediaType.JSon), serviceBaseUri);
            repo.PostLog(log);
        }


        public static void Register(this Log log, string serviceBaseUri, string user, string password)
        {

            NetworkCredential credentials = null;

            // Credentials are built unless both user and password are null or empty.
            if (!(String.IsNullOrEmpty(user) && String.IsNullOrEmpty(password)))
            {
                credentials = new NetworkCredential(user, password);
            }

            var handler = new HttpClientHandler
            {
                Credentials = credentials,
                Proxy = ProxyConfig.Load().WebProxy,
                UseProxy = ProxyConfig.Load().UseProxy
            };

            // The handler, and with it the proxy settings, is used only when credentials exist;
            // otherwise the default requester is used.
            var repo = new LogRepository(
                credentials != null ? new WebApiRequester(Symeza.DataAccess.Enums.eMediaType.JSon, handler) : new WebApiRequester(Symeza.DataAccess.Enums.eMediaType.JSon),
                serviceBaseUri);

            repo.PostLog(log);
        }

        public static void SaveXml(this Log log, string filePath)
        {
            XmlObjectSerializer<Log>.Save(log, filePath);
        }

        /// <summary>
        /// The receiver is not used; the result is a new Log read from the file.
        /// </summary>
        public static Log LoadXml(this Log log, string filePath)
        {
            return XmlObjectSerializer<Log>.Load(filePath);
        }
    }
}
