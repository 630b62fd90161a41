/*
 * Sends a Log to the logging service by POSTing it to the base URI with "/Logs" appended, so a
 * base "X" gives "X/Logs", through the requester the caller supplies.
 */
using Symeza.DataAccess.Interfaces;
using Symeza.DataAccess.RepositoryBase;
using Symeza.DataAccess.Services;
using Zentato.Entities;
using System;
using System.Linq.Expressions;
using System.Net.Http;

namespace Zentato.Resources.LogLayer
{
    public class LogRepository : ResourcesRepository
    {
        private string _serviceBaseUri;

        public LogRepository(WebApiRequester webApiRequester, string serviceBaseUri) : base(webApiRequester)
        {
            this._serviceBaseUri = serviceBaseUri;
        }

        public void PostLog(Log data)
        {
            string requestUri = String.Format("{0}/Logs", _serviceBaseUri);

            // Any exception from the post is discarded, so logging failures never reach the
            // caller.
            try
            {
                base.Post(requestUri, data);
            }
            catch { }
        }
    }
}
