// A plain stand-in for the game's web API and media hosts, which can't be reached here. It is not
// a rebuild of those servers: it listens on 127.0.0.1 as an HTTP proxy, takes the full URL from the
// request line and answers from the data files in data/<host>/<path> (a path ending in "/" reads
// its "index" file). An unknown account answers the API's not-found body with status 200, any
// .png path a small blank image, and anything else 404.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs
{
    public static class GameServerStub
    {
        static readonly byte[] blankPng = BlankPng();

        static void Main(string[] args)
        {
            int port = Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"), args.Length > 0 ? int.Parse(args[0]) : 8888);
            Console.WriteLine("Game server stand-in listening as a proxy on 127.0.0.1:" + port);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Starts answering from dataDir on a background thread; port 0 takes a free port. Returns
        /// the port.
        /// </summary>
        public static int Start(string dataDir, int port = 0)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Thread thread = new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    ThreadPool.QueueUserWorkItem(_ => Answer(client, dataDir));
                }
            });
            thread.IsBackground = true;
            thread.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        static void Answer(TcpClient client, string dataDir)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                client.NoDelay = true;
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string line;
                try
                {
                    // One connection carries requests until the client closes or drops it.
                    while ((line = reader.ReadLine()) != null)
                    {
                        string[] requestLine = line.Split(' ');
                        while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                        byte[] body;
                        int status = Resolve(requestLine.Length > 1 ? requestLine[1] : "", dataDir, out body);
                        byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + (status == 200 ? " OK" : " Error")
                            + "\r\nContent-Length: " + body.Length + "\r\n\r\n");
                        stream.Write(head, 0, head.Length);
                        stream.Write(body, 0, body.Length);
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        static int Resolve(string target, string dataDir, out byte[] body)
        {
            body = new byte[0];
            Uri url;
            if (!Uri.TryCreate(target, UriKind.Absolute, out url)) return 400;
            string path = Uri.UnescapeDataString(url.AbsolutePath);
            string file = Path.Combine(dataDir, url.Host + path.Replace('/', Path.DirectorySeparatorChar));
            if (path.EndsWith("/")) file += "index";
            if (path.EndsWith(".png"))
                body = blankPng;
            else if (File.Exists(file))
                body = File.ReadAllBytes(file);
            else if (path.StartsWith("/api/d3/profile/"))
                body = File.ReadAllBytes(Path.Combine(dataDir, "notfound.json"));
            else
                return 404;
            return 200;
        }

        static byte[] BlankPng()
        {
            using (Bitmap bitmap = new Bitmap(42, 42))
            using (MemoryStream ms = new MemoryStream())
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    g.Clear(Color.DimGray);
                bitmap.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }
    }
}
