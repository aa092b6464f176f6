// Stands in for the games' content server as a console program:
// `dotnet run --project stubs/ContentServer -- PORT [DATA_DIR]` serves on 127.0.0.1:PORT until killed.
using System;
using System.Threading;

namespace ContentServerStandIn
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            using (ContentServer server = new ContentServer(port, args.Length > 1 ? args[1] : null))
            {
                server.Log = Console.Out;
                Console.WriteLine("Content server stand-in on " + server.BaseUrl);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
