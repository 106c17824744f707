// Stands in for the game's server: the Jalvalio backend (XML packets over HTTP POST) on 127.0.0.1:<port>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

namespace GameServer
{
    public class Server
    {
        static readonly HashSet<string> SoapUrls = new HashSet<string> { "Auth", "Event", "Item", "User", "Shop", "Rank", "Team", "Push", "Info" };
        public static Action<string> Log;

        readonly HttpListener listener = new HttpListener();
        readonly Backend backend;
        public int Port { get; private set; }
        public string Host => "127.0.0.1:" + Port;

        public static void Main(string[] args)
        {
            int port = 8080;
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
            Log = Console.WriteLine;
            var server = Start(port);
            Console.WriteLine("GameServer listening on http://" + server.Host + "/  (Ctrl+C stops it)");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Starts listening on 127.0.0.1:port (0 = a free port) with fresh state.</summary>
        public static Server Start(int port)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            return new Server(port);
        }

        Server(int port)
        {
            Port = port;
            backend = new Backend(Catalog.Load(Path.Combine(AppContext.BaseDirectory, "catalog.json")), () => Host);
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Task.Run(Loop);
        }

        /// <summary>Marks one purchase of the bill code paid for the account (a test's own call: no store confirms payments here).</summary>
        public void Pay(long authSeq, string billCode) => backend.Paid(authSeq, billCode);

        public void Stop()
        {
            try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
        }

        async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Handle(ctx));
            }
        }

        // Routing: GET /files/<NAME> (fileinfo downloads), POST /<UrlName>?wsdl (Jalvalio packets), POST / (the game's JSON
        // commands, Backend.Command).
        void Handle(HttpListenerContext ctx)
        {
            var req = ctx.Request;
            string path = req.Url.AbsolutePath.Trim('/');
            byte[] body = null;
            string type = "text/xml; charset=utf-8";
            int status = 200;
            try
            {
                if (req.HttpMethod == "GET" && path.StartsWith("files/"))
                {
                    body = backend.File(Uri.UnescapeDataString(path.Substring(6)));
                    type = "application/octet-stream";
                }
                else if (req.HttpMethod == "POST" && SoapUrls.Contains(path))
                {
                    string text;
                    using (var r = new StreamReader(req.InputStream, Encoding.UTF8)) text = r.ReadToEnd();
                    body = Soap(path, text);
                }
                else if (req.HttpMethod == "POST" && path == "")
                {
                    using (var r = new StreamReader(req.InputStream, Encoding.UTF8)) body = backend.Command(r.ReadToEnd());
                    type = "application/json; charset=utf-8";
                }
                if (body == null) { status = 404; body = Encoding.UTF8.GetBytes("not found"); type = "text/plain"; }
            }
            catch (XmlException e) { status = 400; body = Encoding.UTF8.GetBytes(e.Message); type = "text/plain"; }
            catch (Exception e) { status = 500; body = Encoding.UTF8.GetBytes(e.ToString()); type = "text/plain"; Log?.Invoke(e.ToString()); }
            try
            {
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = type;
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
            catch (Exception) { }
        }

        const string EnvelopeStart = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>";
        const string EnvelopeEnd = "</soap:Body></soap:Envelope>";

        /// <summary>Reads a packet request, runs it, writes the reply (null = unknown element for this url).</summary>
        byte[] Soap(string url, string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlElement root = null;
            foreach (XmlNode n in doc.DocumentElement.ChildNodes)
                if (n is XmlElement b && b.LocalName == "Body")
                    foreach (XmlNode e in b.ChildNodes)
                        if (e is XmlElement el) { root = el; break; }
            if (root == null) throw new XmlException("no packet element in soap:Body");
            var call = new Call { Name = root.LocalName, A = Attrs(root) };
            foreach (XmlNode n in root.ChildNodes)
                if (n is XmlElement sub) call.In.Add(Attrs(sub));
            if (!backend.Run(url, call)) return null;
            Log?.Invoke(string.Format("{0}/{1} user={2} error={3} rows={4}", url, call.Name, call.U?.Seq, call.Error, call.Rows.Count));

            var sb = new StringBuilder(EnvelopeStart).Append('<').Append(call.Name);
            Attr(sb, "error", call.Error.ToString());
            Attr(sb, "time", Backend.T(DateTime.Now));
            foreach (var kv in call.Out) Attr(sb, kv.Key, kv.Value);
            sb.Append('>');
            foreach (var row in call.Rows)
            {
                sb.Append('<').Append(call.Sub);
                foreach (var kv in row) Attr(sb, kv.Key, kv.Value);
                sb.Append("/>");
            }
            sb.Append("</").Append(call.Name).Append('>').Append(EnvelopeEnd);
            return Encoding.UTF8.GetBytes(sb.ToString());
        }

        static Dictionary<string, string> Attrs(XmlElement e)
        {
            var d = new Dictionary<string, string>();
            foreach (XmlAttribute a in e.Attributes)
                if (a.Name != "xmlns" && a.Prefix != "xmlns") d[a.Name] = Uri.UnescapeDataString(a.Value);
            return d;
        }

        static void Attr(StringBuilder sb, string key, string value)
            => sb.Append(' ').Append(key).Append("=\"").Append(Uri.EscapeDataString(value ?? "")).Append('"');
    }
}
