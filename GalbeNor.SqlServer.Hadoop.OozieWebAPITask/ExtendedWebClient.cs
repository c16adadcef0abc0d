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
            WebRequest objWebRequest = base.GetWebRequest(address);
            // Only HTTP requests get keep-alive off and the client's timeout, infinite by default so
            // a long scheduler call is never cut short; other request types pass through unchanged.
            if (objWebRequest is HttpWebRequest)
            {
                (objWebRequest as HttpWebRequest).KeepAlive = false;
                (objWebRequest as HttpWebRequest).Timeout = this.Timeout;
            }
            return objWebRequest;
        }

        public ExtendedWebClient()
        {
            this.Timeout = System.Threading.Timeout.Infinite;
        }
    }
}
