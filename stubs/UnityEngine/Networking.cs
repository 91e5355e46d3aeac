// Stand-in for UnityEngine.Networking (UnityWebRequest, WWWForm, download handlers) and AssetBundle:
// http(s) over HttpClient, file://, a rooted path or an existing file relative to the working directory
// (a save named on the command line, `player.dll stand.efed`) from the file system. The environment variable
// UNITY_HOSTS ("name=127.0.0.1:port,...") points named hosts at this machine; any other host that is
// not on this machine fails as a network error without being called.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string name, string value) => fields.Add(new KeyValuePair<string, string>(name, value ?? ""));
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
    }

    public sealed class AssetBundle : Object
    {
        readonly Object[] assets;
        internal AssetBundle(Object[] assets) { this.assets = assets; }
        public Object[] LoadAllAssets() => assets;
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class DownloadHandler : IDisposable
    {
        internal byte[] bytes = new byte[0];
        public byte[] data => bytes;
        public string text => Encoding.UTF8.GetString(bytes);
        internal virtual void Received(UnityWebRequest r) { }
        public void Dispose() { }
    }
    public sealed class DownloadHandlerBuffer : DownloadHandler { }
    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        public AssetBundle assetBundle { get; private set; }
        /// <summary>
        /// The url and crc arguments are ignored here, so no checksum is checked, unlike Unity,
        /// which checks the bundle against a nonzero crc.
        /// </summary>
        public DownloadHandlerAssetBundle(string url, uint crc) { }
        // A bundle file is a list of Resources paths, one a line (the stand-in's bundles name assets the player registered).
        internal override void Received(UnityWebRequest r) => assetBundle = new AssetBundle(text.Split('\n').Select(l => l.Trim()).Where(l => l != "").Select(l => Resources.Load(l)).Where(o => o != null).ToArray());
        public static AssetBundle GetContent(UnityWebRequest r) => (r.downloadHandler as DownloadHandlerAssetBundle)?.assetBundle;
    }
    public class UploadHandler : IDisposable { internal byte[] payload; public string contentType { get; set; } public void Dispose() { } }
    public sealed class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] d) { payload = d; } }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress = 0, Success = 1, ConnectionError = 2, ProtocolError = 3 }
        /// <summary>
        /// Every request shares this client and its fixed 30-second timeout, unlike Unity, where
        /// each request has its own timeout property, which defaults to 0, meaning no timeout.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        volatile bool finished;

        public string url { get; set; }
        public string method { get; set; } = "GET";
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        /// <summary>
        /// Only stored here, since Execute never reads it, whereas Unity uses it to choose chunked
        /// transfer encoding for the upload.
        /// </summary>
        public bool chunkedTransfer { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isDone => finished;
        public bool isNetworkError => finished && result == Result.ConnectionError;
        public bool isHttpError => finished && result == Result.ProtocolError;
        public Result result { get; private set; } = Result.InProgress;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler d, UploadHandler u) { this.url = url; this.method = method; downloadHandler = d; uploadHandler = u; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null);
        public static UnityWebRequest Post(string uri, WWWForm form)
        {
            var r = new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(form.data) { contentType = "application/x-www-form-urlencoded" });
            return r;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            if (downloadHandler == null) downloadHandler = new DownloadHandlerBuffer();
            Task.Run(Execute);
            Engine.Watch(() => finished, () => op.Complete());
            return op;
        }
        /// <summary>
        /// Does nothing here, as do the handlers' Dispose methods, whereas Unity's Dispose releases
        /// the request's resources.
        /// </summary>
        public void Dispose() { }

        /// <summary>Where UNITY_HOSTS points a host name (host:port), or null.</summary>
        internal static string MappedHost(string host)
        {
            var map = Environment.GetEnvironmentVariable("UNITY_HOSTS") ?? "";
            foreach (var part in map.Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                var kv = part.Split('=', 2);
                if (kv.Length == 2 && string.Equals(kv[0].Trim(), host, StringComparison.OrdinalIgnoreCase)) return kv[1].Trim();
            }
            return null;
        }

        void Fail(string message) { error = message; result = Result.ConnectionError; }

        async Task Execute()
        {
            try
            {
                string u = url ?? "";
                if (u.StartsWith("file:", StringComparison.OrdinalIgnoreCase) || Path.IsPathRooted(u) || (!u.Contains("://") && File.Exists(u)))
                {
                    string path = u.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? "/" + u.Substring(5).TrimStart('/') : u;
                    path = Uri.UnescapeDataString(path);
                    if (!File.Exists(path)) { Fail("Cannot connect to destination host"); return; }
                    downloadHandler.bytes = File.ReadAllBytes(path);
                    responseCode = 200; result = Result.Success;
                    downloadHandler.Received(this);
                    return;
                }
                if (!Uri.TryCreate(u, UriKind.Absolute, out var uri) || (uri.Scheme != "http" && uri.Scheme != "https")) { Fail("Malformed URL"); return; }
                var mapped = MappedHost(uri.Host);
                // A mapped host is always reached over plain http at the mapped address, even for
                // an https URL, and any port written in the URL is dropped, whereas Unity would
                // connect to the named host with the URL's own scheme and port.
                if (mapped != null) uri = new Uri("http://" + mapped + uri.PathAndQuery);
                else if (!uri.IsLoopback) { Fail("Cannot resolve destination host"); return; }
                var req = new HttpRequestMessage(new HttpMethod(method), uri);
                if (uploadHandler != null)
                {
                    req.Content = new ByteArrayContent(uploadHandler.payload ?? new byte[0]);
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType ?? "application/octet-stream");
                }
                using var resp = await client.SendAsync(req);
                responseCode = (long)resp.StatusCode;
                downloadHandler.bytes = await resp.Content.ReadAsByteArrayAsync();
                if (responseCode >= 400) { result = Result.ProtocolError; error = "HTTP/1.1 " + responseCode + " " + resp.ReasonPhrase; }
                else { result = Result.Success; downloadHandler.Received(this); }
            }
            catch (Exception e) { Fail(e is HttpRequestException ? "Cannot connect to destination host" : e.Message); }
            finally { finished = true; }
        }
    }
}
