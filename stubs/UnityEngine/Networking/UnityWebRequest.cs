// Stand-in for the Unity engine's UnityWebRequest, UnityWebRequestAsyncOperation and
// UnityWebRequestMultimedia (UnityEngine.Networking): written from the game's calls.
// http(s) goes through HttpClient on a worker task; file:// URLs, jar:file://…!/assets/ URLs and
// plain paths are read from disk. The request counts as done once its task has ended; the first
// poll of isDone waits for that end (bounded by the timeout), so a run takes the same frames each time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }

        public UnityWebRequest webRequest { get; }
        public override bool isDone
        {
            get
            {
                bool done = webRequest.isDone;
                if (done && !m_IsDone) Finish();
                return done;
            }
        }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";
        public const string kHttpVerbPUT = "PUT";

        // Without a timeout of its own, a request gives up after this long.
        const int DefaultTimeoutSeconds = 60;

        static readonly HttpClient s_Client = new HttpClient(new SocketsHttpHandler { UseProxy = false })
        {
            Timeout = Timeout.InfiniteTimeSpan
        };

        class Response
        {
            public long code;
            public byte[] body;
            public string error;
            public bool networkError;
        }

        readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();
        DownloadHandler m_DownloadHandler;
        Task<Response> m_Task;
        bool m_Done;

        public UnityWebRequest(string url) : this(url, kHttpVerbGET) { }
        public UnityWebRequest(string url, string method) : this(url, method, null, null) { }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public UploadHandler uploadHandler { get; set; }

        public DownloadHandler downloadHandler
        {
            get => m_DownloadHandler;
            set { m_DownloadHandler = value; if (value != null) value.m_Request = this; }
        }

        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }

        public bool isDone
        {
            get
            {
                if (m_Done) return true;
                if (m_Task == null) return false;
                if (!m_Task.IsCompleted) ((IAsyncResult)m_Task).AsyncWaitHandle.WaitOne();
                Finish(m_Task.Result);
                return true;
            }
        }

        /// <summary>
        /// Here progress is only 0 until the request is done and then 1, while Unity reports the
        /// fraction of the body received so far.
        /// </summary>
        public float downloadProgress => m_Done ? 1f : 0f;

        public void SetRequestHeader(string name, string value)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Cannot set a header with a null or empty name");
            m_Headers[name] = value;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Task != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its fields are read-only");
            string localPath = LocalPath(url);
            m_Task = localPath != null ? Task.FromResult(ReadFile(localPath)) : Task.Run(() => SendHttp());
            return new UnityWebRequestAsyncOperation(this);
        }

        void Finish(Response r)
        {
            m_Done = true;
            responseCode = r.code;
            isNetworkError = r.networkError;
            isHttpError = !r.networkError && r.code >= 400;
            error = r.networkError ? r.error : isHttpError ? r.error : null;
            m_DownloadHandler?.Receive(r.body ?? Array.Empty<byte>(), url);
        }

        // The disk path a URL names, or null for a network URL.
        static string LocalPath(string url)
        {
            if (string.IsNullOrEmpty(url)) return null;
            if (url.StartsWith("jar:file://", StringComparison.OrdinalIgnoreCase))
            {
                int assets = url.IndexOf("!/assets", StringComparison.Ordinal);
                if (assets < 0) return url.Substring(11);
                return Path.Combine(EngineHost.StreamingAssetsPath, url.Substring(assets + 8).TrimStart('/'));
            }
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string rest = Uri.UnescapeDataString(url.Substring(7));
                // file:///abs/path and file://abs/path both name /abs/path on this machine.
                return rest.StartsWith("/") || Path.IsPathRooted(rest) ? rest : "/" + rest;
            }
            return url.Contains("://") ? null : url;
        }

        static Response ReadFile(string path)
        {
            try
            {
                return new Response { code = 200, body = File.ReadAllBytes(path) };
            }
            catch (Exception)
            {
                return new Response { networkError = true, error = "Cannot connect to destination host" };
            }
        }

        Response SendHttp()
        {
            // A timeout of 0 or less gives the 60-second default here, while in Unity a timeout of
            // 0 means the request never times out.
            int seconds = timeout > 0 ? timeout : DefaultTimeoutSeconds;
            try
            {
                using (CancellationTokenSource cts = new CancellationTokenSource(TimeSpan.FromSeconds(seconds)))
                using (HttpRequestMessage msg = new HttpRequestMessage(new HttpMethod(method ?? kHttpVerbGET), url))
                {
                    if (uploadHandler != null)
                    {
                        msg.Content = new ByteArrayContent(uploadHandler.data ?? Array.Empty<byte>());
                        string type = m_Headers.TryGetValue("Content-Type", out string set) ? set : uploadHandler.contentType;
                        if (string.IsNullOrEmpty(type)) type = "application/octet-stream";
                        msg.Content.Headers.TryAddWithoutValidation("Content-Type", type);
                    }
                    foreach (KeyValuePair<string, string> h in m_Headers)
                    {
                        if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) continue;
                        if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value)) msg.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                    using (HttpResponseMessage res = s_Client.SendAsync(msg, cts.Token).GetAwaiter().GetResult())
                    {
                        byte[] body = res.Content.ReadAsByteArrayAsync(cts.Token).GetAwaiter().GetResult();
                        int code = (int)res.StatusCode;
                        string err = code >= 400 ? $"HTTP/1.1 {code} {res.ReasonPhrase}" : null;
                        return new Response { code = code, body = body, error = err };
                    }
                }
            }
            catch (OperationCanceledException)
            {
                return new Response { networkError = true, error = "Request timeout" };
            }
            catch (HttpRequestException e)
            {
                SocketException se = e.InnerException as SocketException;
                bool unresolved = se != null && (se.SocketErrorCode == SocketError.HostNotFound || se.SocketErrorCode == SocketError.NoData || se.SocketErrorCode == SocketError.TryAgain);
                return new Response { networkError = true, error = unresolved ? "Cannot resolve destination host" : "Cannot connect to destination host" };
            }
            catch (Exception e) when (e is InvalidOperationException || e is UriFormatException || e is ArgumentException)
            {
                return new Response { networkError = true, error = "Malformed URL" };
            }
        }

        public void Dispose()
        {
            m_DownloadHandler?.Dispose();
            uploadHandler?.Dispose();
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);

        // A multipart/form-data body of the sections, as a browser form would send it.
        public static UnityWebRequest Post(string uri, List<IMultipartFormSection> multipartFormSections)
        {
            string boundary = "----UnityWebRequestBoundary" + Guid.NewGuid().ToString("N");
            MemoryStream body = new MemoryStream();
            void Write(string s) { byte[] b = Encoding.UTF8.GetBytes(s); body.Write(b, 0, b.Length); }
            foreach (IMultipartFormSection section in multipartFormSections ?? new List<IMultipartFormSection>())
            {
                Write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + section.sectionName + "\"");
                if (!string.IsNullOrEmpty(section.fileName)) Write("; filename=\"" + section.fileName + "\"");
                Write("\r\n");
                if (!string.IsNullOrEmpty(section.contentType)) Write("Content-Type: " + section.contentType + "\r\n");
                Write("\r\n");
                byte[] data = section.sectionData ?? Array.Empty<byte>();
                body.Write(data, 0, data.Length);
                Write("\r\n");
            }
            Write("--" + boundary + "--\r\n");
            UploadHandlerRaw upload = new UploadHandlerRaw(body.ToArray()) { contentType = "multipart/form-data; boundary=" + boundary };
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
        }
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType)
        {
            return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAudioClip(uri, audioType), null);
        }
    }
}
