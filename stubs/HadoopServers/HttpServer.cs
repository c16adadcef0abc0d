// Part of the stand-in servers in stubs/ (not of the tasks): a small HTTP/1.1 server on 127.0.0.1 that
// answers one request per connection. Mono's HttpListener refuses a PUT without a body, which the tasks
// send, so the requests are read here from the socket.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace HadoopServers
{
    public class Request
    {
        public string Method;
        public string Path;
        public Dictionary<string, string> Query = new Dictionary<string, string>();
        public byte[] Body = new byte[0];

        /// <summary>The named query parameter, or null where the request has none.</summary>
        public string this[string name]
        {
            get { string value; return Query.TryGetValue(name, out value) ? value : null; }
        }
    }

    public class Response
    {
        public int Status;
        public string ContentType;
        public byte[] Body;

        public Response(int status, string contentType, byte[] body)
        {
            Status = status;
            ContentType = contentType;
            Body = body;
        }

        public static Response Json(int status, object value)
        {
            return Text(status, "application/json", new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Serialize(value));
        }

        public static Response Text(int status, string contentType, string text)
        {
            return new Response(status, contentType, Encoding.UTF8.GetBytes(text));
        }
    }

    public abstract class HttpServer : IDisposable
    {
        private TcpListener listener;

        /// <summary>The port it listens on: the one given, or the free one taken for port 0.</summary>
        public int Port { get; private set; }

        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Stop();
        }

        protected abstract Response Answer(Request request);

        private void Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;    // stopped
                }
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    try
                    {
                        Request request = Read(stream);
                        Response response;
                        try
                        {
                            response = Answer(request);
                        }
                        catch (Exception ex)
                        {
                            response = Response.Json(500, new Dictionary<string, object> { { "error", ex.Message } });
                        }
                        Write(stream, response);
                    }
                    catch (IOException)
                    {
                        // the client went away
                    }
                }
            }
        }

        private static Request Read(NetworkStream stream)
        {
            string[] line = ReadLine(stream).Split(' ');
            Request request = new Request { Method = line[0] };
            string target = line[1];
            int question = target.IndexOf('?');
            request.Path = Uri.UnescapeDataString(question < 0 ? target : target.Substring(0, question));
            if (question >= 0)
            {
                foreach (string pair in target.Substring(question + 1).Split('&'))
                {
                    int equals = pair.IndexOf('=');
                    if (equals > 0)
                        request.Query[Uri.UnescapeDataString(pair.Substring(0, equals))] = Uri.UnescapeDataString(pair.Substring(equals + 1));
                }
            }
            Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (string header = ReadLine(stream); header != ""; header = ReadLine(stream))
            {
                int colon = header.IndexOf(':');
                headers[header.Substring(0, colon).Trim()] = header.Substring(colon + 1).Trim();
            }
            string length;
            // Only a Content-Length body is read; a chunked request body is left unread and Body
            // stays empty, unlike an HTTP/1.1 server, which must decode it.
            if (headers.TryGetValue("Content-Length", out length))
            {
                string expect;
                if (headers.TryGetValue("Expect", out expect) && expect.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                    stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"), 0, 25);
                request.Body = new byte[long.Parse(length)];
                for (int read = 0; read < request.Body.Length; )
                {
                    int count = stream.Read(request.Body, read, request.Body.Length - read);
                    if (count == 0)
                        throw new IOException("The request ended before its body did.");
                    read += count;
                }
            }
            return request;
        }

        private static string ReadLine(NetworkStream stream)
        {
            StringBuilder line = new StringBuilder();
            for (int c = stream.ReadByte(); c != '\n'; c = stream.ReadByte())
            {
                if (c < 0)
                    throw new IOException("The request ended early.");
                if (c != '\r')
                    line.Append((char)c);
            }
            return line.ToString();
        }

        private static void Write(NetworkStream stream, Response response)
        {
            // The reason phrase is the HttpStatusCode name, such as "NotFound" for 404 rather than
            // the standard "Not Found". A status with no enum member, such as 599, shows its
            // number again.
            string head = string.Format("HTTP/1.1 {0} {1}\r\nContent-Type: {2}\r\nContent-Length: {3}\r\nConnection: close\r\n\r\n",
                response.Status, ((HttpStatusCode)response.Status).ToString(), response.ContentType, response.Body.Length);
            byte[] bytes = Encoding.ASCII.GetBytes(head);
            stream.Write(bytes, 0, bytes.Length);
            stream.Write(response.Body, 0, response.Body.Length);
        }
    }
}
