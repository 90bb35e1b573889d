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
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string[] requestLine = (reader.ReadLine() ?? "").Split(' ');
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }

                int status = 200;
                byte[] body;
                Uri url;
                if (requestLine.Length < 2 || !Uri.TryCreate(requestLine[1], UriKind.Absolute, out url))
                {
                    status = 400;
                    body = new byte[0];
                }
                else
                {
                    string path = Uri.UnescapeDataString(url.AbsolutePath);
                    string file = Path.Combine(dataDir, url.Host + path.Replace('/', Path.DirectorySeparatorChar));
                    if (path.EndsWith("/")) file += "index";
                    if (path.EndsWith(".png"))
                        body = BlankPng();
                    else if (File.Exists(file))
                        body = File.ReadAllBytes(file);
                    else if (path.StartsWith("/api/d3/profile/"))
                        body = File.ReadAllBytes(Path.Combine(dataDir, "notfound.json"));
                    else
                    {
                        status = 404;
                        body = new byte[0];
                    }
                }
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + (status == 200 ? " OK" : " Error")
                    + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(body, 0, body.Length);
            }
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
