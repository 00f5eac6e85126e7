/*
 * Extends WebClient so that each created request gets a configurable timeout in milliseconds.
 */
using System;
using System.Net;

namespace Launcher.src.utils
{
    public class WebClientWithTimeout : WebClient
    {
        protected override WebRequest GetWebRequest(System.Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            // Zero or negative values leave the request's own default timeout unchanged.
            if (Timeout > 0 )
            {
                request.Timeout = Timeout;
            }
            return request;
        }

        /// <summary>
        /// Timeout in milliseconds, default = 10000 (10 Sec)
        /// </summary>
        public int Timeout { get; set; } = 10_000;
    }
}
