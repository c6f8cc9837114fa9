// Stand-in for Unity's UnityEngine.Networking: UnityWebRequest doing real HTTP with System.Net.Http on a background
// task; SendWebRequest returns an AsyncOperation that completes (isDone, `completed`, waiting coroutines resume) on the
// first frame after the response (or the failure) arrives. Upload/download handlers keep the bytes.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UploadHandler : IDisposable
    {
        internal byte[] m_Data;
        public byte[] data { get { return m_Data; } }
        public string contentType { get; set; }
        /// <summary>
        /// Fixed at 1 in this stub. Unity reports how much of the body has been sent.
        /// </summary>
        public float progress { get { return 1f; } }
        public virtual void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { m_Data = data; contentType = "application/octet-stream"; }
    }

    public class DownloadHandler : IDisposable
    {
        internal byte[] m_Data;
        internal bool m_Done;
        public bool isDone { get { return m_Done; } }
        public byte[] data { get { return GetData(); } }
        public string text { get { return GetText(); } }
        public string error { get; internal set; }
        protected virtual byte[] GetData() { return m_Data; }
        protected virtual string GetText()
        {
            byte[] d = GetData();
            return d != null && d.Length > 0 ? Encoding.UTF8.GetString(d) : "";
        }
        internal virtual void Receive(byte[] bytes) { m_Data = bytes; m_Done = true; }
        public virtual void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        public DownloadHandlerBuffer() { }
        public static string GetContent(UnityWebRequest www) { return www.downloadHandler != null ? www.downloadHandler.text : null; }
    }

    public sealed class DownloadHandlerFile : DownloadHandler
    {
        private readonly string m_Path;
        public DownloadHandlerFile(string path) { m_Path = path; }
        public bool removeFileOnAbort { get; set; }
        protected override byte[] GetData() { throw new NotSupportedException("Raw data access is not supported"); }
        protected override string GetText() { throw new NotSupportedException("String access is not supported"); }
        /// <summary>
        /// The whole body is already held in memory and is written in one go after the response has
        /// fully arrived. Unity's DownloadHandlerFile writes to disk as data arrives.
        /// </summary>
        internal override void Receive(byte[] bytes)
        {
            var dir = System.IO.Path.GetDirectoryName(m_Path);
            if (!string.IsNullOrEmpty(dir)) System.IO.Directory.CreateDirectory(dir);
            System.IO.File.WriteAllBytes(m_Path, bytes ?? new byte[0]);
            m_Done = true;
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal volatile bool m_Arrived;
        public UnityWebRequest webRequest { get; internal set; }
        internal UnityWebRequestAsyncOperation() { }
        internal bool ResponseArrived { get { return m_Arrived; } }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbHEAD = "HEAD";
        public const string kHttpVerbPOST = "POST";
        public const string kHttpVerbPUT = "PUT";
        public const string kHttpVerbCREATE = "CREATE";
        public const string kHttpVerbDELETE = "DELETE";

        /// <summary>
        /// This stub never reads redirectLimit, chunkedTransfer, useHttpContinue or
        /// certificateHandler. Redirects follow HttpClient's own limit and certificates get the
        /// default platform check, whereas Unity applies these settings and lets a certificate
        /// handler's ValidateCertificate decide.
        /// </summary>
        private static readonly System.Net.Http.HttpClient s_Client = new System.Net.Http.HttpClient(new HttpClientHandler { UseCookies = false, UseProxy = false, AllowAutoRedirect = true })
        {
            Timeout = Timeout.InfiniteTimeSpan
        };

        private readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, string> m_ResponseHeaders;
        private UnityWebRequestAsyncOperation m_Op;
        private CancellationTokenSource m_Cancel;
        private bool m_Disposed;
        private volatile bool m_Aborted;

        // results written by the background task before the operation is marked arrived
        private Result m_Result = Result.InProgress;
        private string m_Error;
        private long m_ResponseCode;
        private ulong m_Downloaded;

        public string url { get; set; }
        public Uri uri { get { return new Uri(url); } set { url = value.AbsoluteUri; } }
        public string method { get; set; } = kHttpVerbGET;
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public CertificateHandler certificateHandler { get; set; }
        /// <summary>Seconds before the request is aborted (0: no limit).</summary>
        public int timeout { get; set; }
        public int redirectLimit { get; set; } = 32;
        public bool chunkedTransfer { get; set; }
        public bool useHttpContinue { get; set; } = true;
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;
        public bool disposeCertificateHandlerOnDispose { get; set; } = true;

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(Uri uri) { url = uri.AbsoluteUri; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(Uri uri, string method) { url = uri.AbsoluteUri; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null); }
        public static UnityWebRequest Get(Uri uri) { return Get(uri.AbsoluteUri); }
        public static UnityWebRequest Delete(string uri) { return new UnityWebRequest(uri, kHttpVerbDELETE); }
        public static UnityWebRequest Head(string uri) { return new UnityWebRequest(uri, kHttpVerbHEAD); }
        public static UnityWebRequest Put(string uri, byte[] bodyData) { return new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData)); }
        public static UnityWebRequest Put(string uri, string bodyData) { return Put(uri, Encoding.UTF8.GetBytes(bodyData ?? "")); }
        /// <summary>POST of a form-urlencoded string (Unity escapes nothing here: the string is sent as given).</summary>
        public static UnityWebRequest Post(string uri, string postData)
        {
            var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), null);
            if (!string.IsNullOrEmpty(postData))
                r.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData)) { contentType = "application/x-www-form-urlencoded" };
            return r;
        }
        public static UnityWebRequest Post(string uri, string postData, string contentType)
        {
            var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? "")) { contentType = contentType });
            return r;
        }
        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            var sb = new StringBuilder();
            foreach (var kv in formFields)
            {
                if (sb.Length > 0) sb.Append('&');
                sb.Append(EscapeURL(kv.Key)).Append('=').Append(EscapeURL(kv.Value));
            }
            return Post(uri, sb.ToString());
        }

        public static string EscapeURL(string s) { return s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+"); }
        /// <summary>
        /// The Encoding argument is ignored here and the text is always escaped as UTF-8. Unity
        /// escapes with the given encoding.
        /// </summary>
        public static string EscapeURL(string s, Encoding e) { return EscapeURL(s); }
        public static string UnEscapeURL(string s) { return s == null ? null : Uri.UnescapeDataString(s.Replace('+', ' ')); }
        public static string UnEscapeURL(string s, Encoding e) { return UnEscapeURL(s); }

        /// <summary>
        /// Unity throws once the request has been sent. This stub accepts the call, but the header
        /// has no effect because BuildMessage has already copied the headers at send time.
        /// </summary>
        public void SetRequestHeader(string name, string value)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Cannot set a Request Header with a null or empty name");
            if (value == null) throw new ArgumentException("Cannot set a Request header with a null");
            m_Headers[name] = value;
        }
        public string GetRequestHeader(string name) { string v; return m_Headers.TryGetValue(name, out v) ? v : null; }
        public string GetResponseHeader(string name)
        {
            string v;
            return m_ResponseHeaders != null && m_ResponseHeaders.TryGetValue(name, out v) ? v : null;
        }
        public Dictionary<string, string> GetResponseHeaders() { return m_ResponseHeaders; }

        private bool Completed { get { return m_Op != null && m_Op.isDone; } }
        public bool isDone { get { return Completed; } }
        public bool isModifiable { get { return m_Op == null; } }
        public Result result { get { return Completed ? m_Result : Result.InProgress; } }
        public string error { get { return Completed ? m_Error : null; } }
        public long responseCode { get { return Completed ? m_ResponseCode : 0; } }
        public bool isNetworkError { get { return result == Result.ConnectionError; } }
        public bool isHttpError { get { return result == Result.ProtocolError; } }
        /// <summary>
        /// Progress here is 0 while in flight and jumps to 1 on completion, with no values between.
        /// Unity reports the share of bytes transferred.
        /// </summary>
        public float downloadProgress { get { return Completed ? 1f : (m_Op == null ? -1f : 0f); } }
        public float uploadProgress { get { return Completed ? 1f : (m_Op == null ? -1f : 0f); } }
        public ulong downloadedBytes { get { return Completed ? m_Downloaded : 0; } }
        public ulong uploadedBytes { get { return Completed && uploadHandler != null && uploadHandler.data != null ? (ulong)uploadHandler.data.Length : 0; } }

        /// <summary>Starts the request on a background task; the returned operation completes on a later frame.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Disposed) throw new ObjectDisposedException("UnityWebRequest");
            if (m_Op != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be altered");
            m_Op = new UnityWebRequestAsyncOperation { webRequest = this };
            m_Cancel = new CancellationTokenSource();
            if (timeout > 0) m_Cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
            RestFrame.Watch(m_Op);
            HttpRequestMessage msg;
            try { msg = BuildMessage(); }
            catch (Exception e)
            {
                Finish(Result.ConnectionError, "Cannot resolve destination host" + (e is UriFormatException ? "" : ": " + e.Message), 0, null, null);
                return m_Op;
            }
            var token = m_Cancel.Token;
            System.Threading.Tasks.Task.Run(() => Run(msg, token));
            return m_Op;
        }

        private HttpRequestMessage BuildMessage()
        {
            var msg = new HttpRequestMessage(new HttpMethod(string.IsNullOrEmpty(method) ? kHttpVerbGET : method), new Uri(url));
            string contentType = null;
            foreach (var kv in m_Headers)
            {
                if (string.Equals(kv.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) { contentType = kv.Value; continue; }
                msg.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
            }
            if (uploadHandler != null && uploadHandler.data != null)
            {
                var content = new ByteArrayContent(uploadHandler.data);
                string ct = contentType ?? uploadHandler.contentType;
                if (!string.IsNullOrEmpty(ct)) content.Headers.TryAddWithoutValidation("Content-Type", ct);
                msg.Content = content;
            }
            return msg;
        }

        private async System.Threading.Tasks.Task Run(HttpRequestMessage msg, CancellationToken token)
        {
            try
            {
                using (msg)
                using (var resp = await s_Client.SendAsync(msg, HttpCompletionOption.ResponseContentRead, token).ConfigureAwait(false))
                {
                    byte[] body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (var h in resp.Headers) headers[h.Key] = string.Join(", ", h.Value);
                    foreach (var h in resp.Content.Headers) headers[h.Key] = string.Join(", ", h.Value);
                    int code = (int)resp.StatusCode;
                    if (code >= 400)
                        Finish(Result.ProtocolError, "HTTP/1.1 " + code + " " + resp.ReasonPhrase, code, body, headers);
                    else
                        Finish(Result.Success, null, code, body, headers);
                }
            }
            catch (OperationCanceledException)
            {
                Finish(Result.ConnectionError, m_Aborted ? "Request aborted" : "Request timeout", 0, null, null);
            }
            catch (HttpRequestException e)
            {
                string text = "Cannot connect to destination host";
                var se = e.InnerException as System.Net.Sockets.SocketException;
                if (se != null && (se.SocketErrorCode == System.Net.Sockets.SocketError.HostNotFound || se.SocketErrorCode == System.Net.Sockets.SocketError.NoData))
                    text = "Cannot resolve destination host";
                Finish(Result.ConnectionError, text, 0, null, null);
            }
            catch (Exception e)
            {
                Finish(Result.ConnectionError, "Unknown Error: " + e.Message, 0, null, null);
            }
        }

        private void Finish(Result r, string err, long code, byte[] body, Dictionary<string, string> headers)
        {
            m_Result = r;
            m_Error = err;
            m_ResponseCode = code;
            m_ResponseHeaders = headers;
            m_Downloaded = body != null ? (ulong)body.Length : 0;
            if (body != null && downloadHandler != null)
            {
                try { downloadHandler.Receive(body); }
                catch (Exception e) { m_Result = Result.DataProcessingError; m_Error = e.Message; }
            }
            Thread.MemoryBarrier();
            m_Op.m_Arrived = true;
        }

        public void Abort()
        {
            if (m_Op == null || m_Op.m_Arrived) return;
            m_Aborted = true;
            try { m_Cancel.Cancel(); } catch (ObjectDisposedException) { }
        }

        public void Dispose()
        {
            if (m_Disposed) return;
            m_Disposed = true;
            Abort();
            if (disposeDownloadHandlerOnDispose && downloadHandler != null) downloadHandler.Dispose();
            if (disposeUploadHandlerOnDispose && uploadHandler != null) uploadHandler.Dispose();
            if (disposeCertificateHandlerOnDispose && certificateHandler != null) certificateHandler.Dispose();
        }
    }

    public class CertificateHandler : IDisposable
    {
        protected virtual bool ValidateCertificate(byte[] certificateData) { return false; }
        public void Dispose() { }
    }
}
