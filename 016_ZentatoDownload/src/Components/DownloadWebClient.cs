/*
 * Subclasses WebClient so that each request it builds carries a timeout in milliseconds, which is
 * 360000 unless the constructor or the TimeOut property sets another value.
 */
using System;
using System.Net;

namespace Zentato.Download.Components
{
    /// <summary>
    /// WebClient with a configurable request timeout
    /// </summary>
    public class DownloadWebClient : WebClient
    {
        public int TimeOut
        {
            get { return _timeOut; }

            set { _timeOut = value; }
        }

        private int _timeOut = 360000; // 360 seconds

        public DownloadWebClient()
        {
            
        }

        public DownloadWebClient(int timeOut)
        {
            TimeOut = timeOut;
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest req = base.GetWebRequest(address);
            // The timeout is read each time a request is built, so changing TimeOut affects only
            // requests created after the change.
            req.Timeout = TimeOut;

            return req;
        }
    }
}
