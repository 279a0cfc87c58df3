// Stand-in for the game's servers: command line entry (--urls <url>, --tick <ms> or BR_TICK_MS, --data <file>).
using System;
using Microsoft.Extensions.Hosting;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var url = "http://127.0.0.1:5080";
            string dataFile = null;
            var tick = Environment.GetEnvironmentVariable("BR_TICK_MS");
            for (var i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--urls")
                {
                    url = args[i + 1];
                }
                else if (args[i] == "--tick")
                {
                    tick = args[i + 1];
                }
                else if (args[i] == "--data")
                {
                    dataFile = args[i + 1];
                }
            }
            var tickMs = string.IsNullOrEmpty(tick) ? 1000 : int.Parse(tick);
            using var server = ServerApp.Start(url, dataFile, tickMs);
            Console.WriteLine("Game server stand-in listening on " + server.Url + " (tick " + tickMs + " ms)");
            // Ctrl+C and SIGTERM stop the host; then the server is disposed.
            server.App.WaitForShutdown();
        }
    }
}
