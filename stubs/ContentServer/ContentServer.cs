// Stands in for the games' content server: answers the games' requests with the files in data/,
// chosen by the request's query keys (see README.md, "Stand-ins").
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;

namespace ContentServerStandIn
{
    /// <summary>
    /// Serves data/ on 127.0.0.1 from a background thread until disposed. `{host}` in served text
    /// becomes <see cref="BaseUrl"/>; anything not stored answers 404.
    /// </summary>
    public sealed class ContentServer : IDisposable
    {
        private static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        private readonly HttpListener listener = new HttpListener();
        private readonly string dataDir;

        public string BaseUrl { get; private set; }

        /// <summary>Where each answered request is logged (none when null).</summary>
        public TextWriter Log { get; set; }

        public ContentServer(int port = 0, string dataDir = null)
        {
            this.dataDir = dataDir ?? Path.Combine(AppContext.BaseDirectory, "data");
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            BaseUrl = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(BaseUrl + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "ContentServer" }.Start();
        }

        public void Dispose()
        {
            if (listener.IsListening)
            {
                listener.Stop();
            }
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                string type;
                byte[] body = Lookup(context.Request, out type);
                response.StatusCode = body == null ? 404 : 200;
                response.ContentType = body == null ? "text/plain" : type;
                Log?.WriteLine(response.StatusCode + " " + context.Request.RawUrl);
                body = body ?? Encoding.UTF8.GetBytes("Not found");
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception e)
            {
                Log?.WriteLine("500 " + context.Request.RawUrl + " " + e.Message);
                response.StatusCode = 500;
            }
            finally
            {
                response.Close();
            }
        }

        /// <summary>The stored answer for a request, or null.</summary>
        private byte[] Lookup(HttpListenerRequest request, out string type)
        {
            type = "application/json; charset=utf-8";
            string path = request.Url.AbsolutePath;
            if (path.StartsWith("/images/"))
            {
                string name = path.Substring("/images/".Length);
                type = "image/" + Path.GetExtension(name).TrimStart('.');
                return Safe(name) && File.Exists(Path.Combine(dataDir, "images", name)) ? File.ReadAllBytes(Path.Combine(dataDir, "images", name)) : null;
            }
            NameValueCollection q = request.QueryString;
            string text = null;
            switch (string.Join(",", q.AllKeys.OrderBy(k => k, StringComparer.Ordinal)))
            {
                case "game_id,lang":
                    text = Read(q["lang"], "localization_" + q["game_id"], "json");
                    break;
                case "category,diff,format,language_code,mod":
                    text = Card(Read(q["language_code"], "cards", q["format"]), q["diff"] + "|" + q["category"] + "|" + q["mod"]);
                    break;
                case "language_code":
                    text = Read(q["language_code"], "seasons", "json");
                    break;
                case "format,game_id,language_code":
                    text = Read(q["language_code"], "generic_" + q["game_id"], q["format"]);
                    break;
                case "language_code,season_id":
                    text = Read(q["language_code"], "season_" + q["season_id"], "json");
                    break;
            }
            return text == null ? null : Encoding.UTF8.GetBytes(text.Replace("{host}", BaseUrl));
        }

        /// <summary>data/LANG/NAME.FORMAT, or null when any part is unsafe or the file is missing.</summary>
        private string Read(string lang, string name, string format)
        {
            if (!Safe(lang) || !Safe(name) || !Safe(format))
            {
                return null;
            }
            string file = Path.Combine(dataDir, lang, name + "." + format);
            return File.Exists(file) ? File.ReadAllText(file) : null;
        }

        /// <summary>The entry with this id from a `{"entries":[…]}` list of cards.</summary>
        private static string Card(string cards, string id)
        {
            JsonNode card = cards == null ? null : JsonNode.Parse(cards)["entries"].AsArray().FirstOrDefault(e => (string)e["id"] == id);
            return card?.ToJsonString(Plain);
        }

        private static bool Safe(string part)
        {
            return part != null && Regex.IsMatch(part, "^[A-Za-z0-9_-]+(\\.[A-Za-z0-9]+)?$");
        }
    }
}
