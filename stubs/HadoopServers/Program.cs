// Starts a stand-in server of stubs/ on 127.0.0.1:
//   HadoopServers.exe webhdfs PORT ROOT   the WebHDFS gateway replacement, keeping its files under ROOT
//   HadoopServers.exe oozie PORT          the Oozie server stand-in
using System;
using System.Threading;

namespace HadoopServers
{
    static class Program
    {
        static int Main(string[] args)
        {
            HttpServer server;
            if (args.Length == 3 && args[0] == "webhdfs")
                server = new WebHdfsGateway(args[2]);
            else if (args.Length == 2 && args[0] == "oozie")
                server = new OozieServer();
            else
            {
                Console.Error.WriteLine("usage: webhdfs PORT ROOT | oozie PORT");
                return 2;
            }
            server.Start(int.Parse(args[1]));
            Console.WriteLine("{0} listening on http://127.0.0.1:{1}/", args[0], server.Port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
