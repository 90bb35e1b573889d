using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Stubs;
using Xunit;

// Every test shares Helper's static cache path and the default proxy, so none run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Diablo3Rank.Tests
{
    /// <summary>
    /// Points the program's downloads at the game server stand-in and its cache at a new folder.
    /// </summary>
    static class Stand
    {
        public static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        static readonly int port = GameServerStub.Start(Data);

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "d3test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Proxies through a closed port, as if the game's servers could not be reached.
        /// </summary>
        public static void Unreachable()
        {
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)closed.LocalEndpoint).Port);
            closed.Stop();
        }

        /// <summary>
        /// Proxies through the stand-in on the given port, the shared one by default, and returns
        /// the new cache folder.
        /// </summary>
        public static string Use(int stubPort = 0)
        {
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", stubPort == 0 ? port : stubPort);
            return Helper.CachePath = NewFolder();
        }
    }
}
