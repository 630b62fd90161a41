using System;
using System.Net;

namespace Zentato.Publication.Components
{
    /// <summary>
    /// Represents a modified version of WebClient with Timeout support.
    /// </summary>
    public class DownloadWebClient : WebClient
    {
        /// <summary>
        /// Gets or sets the request timeout in milliseconds. The default is 360,000 milliseconds (6 minutes).
        /// </summary>
        public int TimeOut
        {
            get { return _timeOut; }
            set { _timeOut = value; }
        }
        /// <summary>
        /// 360000 ms is 6 minutes.
        /// </summary>
        private int _timeOut = 360000;

        /// <summary>
        /// Initializes with a default timeout of 6 minutes.
        /// </summary>
        public DownloadWebClient()
        { }

        /// <summary>
        /// Initializes with the specified timeout on milliseconds. Use -1 for infinity.
        /// </summary>
        /// <param name="timeOut">The desired timeout in milliseconds. Use -1 for infinity.</param>
        public DownloadWebClient(int timeOut)
        {
            TimeOut = timeOut;
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            var result = base.GetWebRequest(address);
            // Applied to every request the client creates, so changing TimeOut affects later calls
            // only. WebRequest rejects negative values other than -1 (infinite), so the check
            // happens here rather than in the setter.
            result.Timeout = TimeOut;
            return result;
        }
    }
}
