using System;
using System.Net;

namespace GalbeNor.SqlServer.Hadoop
{
    public class ExtendedWebClient : WebClient
    {
        /// <summary> 
        /// Time in milliseconds; infinite unless a caller sets it
        /// </summary> 
        public int Timeout { get; set; }

        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            // Only HTTP requests get keep-alive off and the client's timeout, infinite by default so
            // a long scheduler call is never cut short; other request types pass through unchanged.
            if (request is HttpWebRequest httpRequest)
            {
                httpRequest.KeepAlive = false;
                httpRequest.Timeout = this.Timeout;
            }
            return request;
        }

        public ExtendedWebClient()
        {
            this.Timeout = System.Threading.Timeout.Infinite;
        }
    }
}
