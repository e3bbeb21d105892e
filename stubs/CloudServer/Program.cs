// Stand-in for the company cloud API: command-line start of CloudServer.Server.
using System;
using System.IO;

namespace CloudServer
{
    public static class Program
    {
        /// <summary>
        /// CloudServer.exe [port (8080)] [data file (cloud-data.json beside the exe)]; Enter stops it.
        /// </summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            string dataFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cloud-data.json");
            Server server = new Server(port, dataFile);
            server.Start();
            Console.WriteLine("Cloud stand-in on http://127.0.0.1:" + port + "/ answering from " + dataFile + "; Enter stops it.");
            Console.ReadLine();
            server.Stop();
        }
    }
}
