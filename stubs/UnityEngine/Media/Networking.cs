// Stand-in for UnityEngine.Networking (UnityWebRequest, DownloadHandler(Buffer/Texture),
// UnityWebRequestTexture, UnityWebRequestAsyncOperation) and UnityEngine.WWW. SendWebRequest runs the
// request to its end at once through one shared HttpClient (file paths and file:// read the file) and
// returns a finished operation; Application.internetReachability == NotReachable fails web URLs offline.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        private byte[] m_Data;

        public bool isDone { get; private set; }
        public byte[] data { get { return m_Data; } }

        /// <summary>The data decoded as UTF-8 (without a byte order mark).</summary>
        public string text { get { return m_Data == null ? null : Encoding.UTF8.GetString(m_Data).TrimStart('\uFEFF'); } }

        internal void Complete(byte[] bytes)
        {
            m_Data = bytes;
            isDone = true;
        }

        /// <summary>
        /// Dispose does nothing in this stub, so data and text stay readable afterward, whereas
        /// Unity's handler releases its native memory on Dispose.
        /// </summary>
        public void Dispose() { }

        /// <summary>The bytes as an image, or Unity's 8x8 placeholder when they are not one.</summary>
        internal static Texture2D Decode(byte[] bytes)
        {
            // When the bytes are not an image, LoadImage in this stub leaves this 8x8 texture as
            // all-zero bytes (transparent black), whereas Unity turns it into a small
            // question-mark image.
            Texture2D texture = new Texture2D(8, 8);
            texture.LoadImage(bytes);
            return texture;
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        private Texture2D m_Texture;

        public Texture2D texture { get { return m_Texture ?? (m_Texture = isDone ? Decode(data) : null); } }

        public static Texture2D GetContent(UnityWebRequest www)
        {
            if (www.isNetworkError)
            {
                throw new InvalidOperationException(www.error);
            }
            return ((DownloadHandlerTexture)www.downloadHandler).texture;
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerTexture() };
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; isDone = true; }

        public UnityWebRequest webRequest { get; private set; }
    }

    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false })
        {
            Timeout = Timeout.InfiniteTimeSpan
        };

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }
        public string method { get; set; }
        /// <summary>Seconds; 0 = no timeout.</summary>
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        public ulong downloadedBytes { get; private set; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };
        }

        /// <summary>Runs the request to its end now; the returned operation is already done.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // Nothing marks the request as sent, so calling this again runs it again, whereas
            // Unity throws InvalidOperationException when a request is sent a second time.
            byte[] body = null;
            try
            {
                body = Run();
            }
            catch (Exception e)
            {
                Fail(Describe(e));
            }
            downloadedBytes = (ulong)(body?.Length ?? 0);
            downloadHandler?.Complete(body ?? new byte[0]);
            return new UnityWebRequestAsyncOperation(this);
        }

        public void Dispose() { downloadHandler?.Dispose(); }

        private byte[] Run()
        {
            string path = LocalPath(url);
            if (path != null)
            {
                if (!File.Exists(path))
                {
                    Fail("Cannot connect to destination host");
                    return null;
                }
                return File.ReadAllBytes(path);
            }
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Fail("Cannot connect to destination host");
                return null;
            }
            string address = url.Contains("://") ? url : "http://" + url;
            using (CancellationTokenSource cts = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource())
            using (HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method ?? "GET"), address))
            using (HttpResponseMessage response = client.Send(request, HttpCompletionOption.ResponseContentRead, cts.Token))
            using (MemoryStream buffer = new MemoryStream())
            {
                response.Content.ReadAsStream(cts.Token).CopyTo(buffer);
                int code = (int)response.StatusCode;
                if (code >= 400)
                {
                    isHttpError = true;
                    error = "HTTP/" + response.Version.Major + "." + response.Version.Minor + " " + code + " "
                        + (response.ReasonPhrase ?? response.StatusCode.ToString());
                }
                return buffer.ToArray();
            }
        }

        private void Fail(string message)
        {
            isNetworkError = true;
            error = message;
        }

        private static string Describe(Exception e)
        {
            if (e is OperationCanceledException)
            {
                return "Request timeout";
            }
            if (e is UriFormatException || e is NotSupportedException || e is ArgumentException)
            {
                return "Malformed URL";
            }
            for (Exception inner = e; inner != null; inner = inner.InnerException)
            {
                if (inner is SocketException s && (s.SocketErrorCode == SocketError.HostNotFound || s.SocketErrorCode == SocketError.NoData))
                {
                    return "Cannot resolve destination host";
                }
            }
            return "Cannot connect to destination host";
        }

        /// <summary>The file a file:// URL or an absolute path names, else null.</summary>
        private static string LocalPath(string url)
        {
            if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = Uri.UnescapeDataString(url.Substring("file://".Length));
                return Path.DirectorySeparatorChar == '\\' && path.Length > 2 && path[0] == '/' && path[2] == ':' ? path.Substring(1) : path;
            }
            return url != null && !url.Contains("://") && Path.IsPathRooted(url) ? url : null;
        }
    }
}

namespace UnityEngine
{
    using UnityEngine.Networking;

    /// <summary>The old WWW: the request is made at construction; `yield return www` goes on at once.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly UnityWebRequest request;

        public WWW(string url)
        {
            request = UnityWebRequest.Get(url);
            request.SendWebRequest();
        }

        public override bool keepWaiting { get { return false; } }
        /// <summary>Null on success.</summary>
        public string error { get { return request.error; } }
        public byte[] bytes { get { return request.downloadHandler.data; } }
        /// <summary>A new texture from the bytes each time (an 8x8 placeholder when they are not an image).</summary>
        public Texture2D texture { get { return DownloadHandler.Decode(bytes); } }

        public void Dispose() { request.Dispose(); }
    }
}
