// Stand-in for UnityEngine.Networking.UnityWebRequest: HTTP requests over System.Net.Http, sent to
// the base address in DESIGN_SERVICE_URL (keeping path and query) when that variable is set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public partial class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbHEAD = "HEAD";
        public const string kHttpVerbPOST = "POST";
        public const string kHttpVerbPUT = "PUT";
        public const string kHttpVerbCREATE = "CREATE";
        public const string kHttpVerbDELETE = "DELETE";

        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler
        {
            AutomaticDecompression = DecompressionMethods.All
        })
        { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        readonly Dictionary<string, string> m_RequestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        Dictionary<string, string> m_ResponseHeaders;
        UnityWebRequestAsyncOperation m_Operation;
        readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        // Written by the background task, read on the main thread.
        long m_Received;
        long m_Expected = -1;

        public UnityWebRequest() { method = kHttpVerbGET; }
        public UnityWebRequest(string url) : this() { this.url = url; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        /// <summary>
        /// Unlike Unity, whose url and method setters throw an InvalidOperationException once the
        /// request is sent, these properties keep accepting values; SendWebRequest has already
        /// copied url, method and timeout, so later changes never reach the request.
        /// </summary>
        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }

        public long responseCode { get; private set; }
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public bool isDone => m_Operation != null && m_Operation.isDone;
        public bool isNetworkError => result == Result.ConnectionError || result == Result.DataProcessingError;
        public bool isHttpError => result == Result.ProtocolError;

        public float downloadProgress
        {
            get
            {
                if (isDone) return 1f;
                long expected = Interlocked.Read(ref m_Expected);
                return expected > 0 ? Mathf.Clamp01((float)Interlocked.Read(ref m_Received) / expected) : 0f;
            }
        }

        public static UnityWebRequest Get(string uri) =>
            new UnityWebRequest(uri, kHttpVerbGET) { downloadHandler = new DownloadHandlerBuffer() };

        /// <summary>
        /// Headers set after SendWebRequest are stored but never sent, because the send works on a
        /// copy taken at that moment; Unity throws an InvalidOperationException instead.
        /// </summary>
        public void SetRequestHeader(string name, string value) => m_RequestHeaders[name] = value;

        // The headers of the response, null until one has come.
        public Dictionary<string, string> GetResponseHeaders() => m_ResponseHeaders;

        public string GetResponseHeader(string name) =>
            m_ResponseHeaders != null && m_ResponseHeaders.TryGetValue(name, out string value) ? value : null;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its fields cannot be altered");
            m_Operation = new UnityWebRequestAsyncOperation(this);
            string target = Redirect(url);
            string verb = method;
            byte[] body = uploadHandler?.data;
            string bodyType = uploadHandler?.contentType;
            var headers = new Dictionary<string, string>(m_RequestHeaders, StringComparer.OrdinalIgnoreCase);
            int seconds = timeout;
            m_Operation.Run(() => Send(target, verb, body, bodyType, headers, seconds));
            return m_Operation;
        }

        // The url with its scheme, host and port replaced by DESIGN_SERVICE_URL's, when set.
        internal static string Redirect(string url)
        {
            string baseUrl = Environment.GetEnvironmentVariable("DESIGN_SERVICE_URL");
            if (string.IsNullOrEmpty(baseUrl) || !Uri.TryCreate(url, UriKind.Absolute, out Uri uri)
                || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                return url;
            return baseUrl.TrimEnd('/') + uri.PathAndQuery;
        }

        // Set by the background task; handed to the handlers on the main thread by Finish.
        byte[] m_Body;
        string m_Charset;
        Result m_Result;
        string m_Error;
        long m_Code;
        Dictionary<string, string> m_Headers;

        async Task Send(string target, string verb, byte[] body, string bodyType, Dictionary<string, string> headers, int seconds)
        {
            using var timeoutCancel = CancellationTokenSource.CreateLinkedTokenSource(m_Cancel.Token);
            if (seconds > 0) timeoutCancel.CancelAfter(TimeSpan.FromSeconds(seconds));
            try
            {
                if (!Uri.TryCreate(target, UriKind.Absolute, out Uri uri)) throw new UriFormatException();
                if (uri.IsFile)
                {
                    m_Body = await File.ReadAllBytesAsync(uri.LocalPath, timeoutCancel.Token);
                    m_Code = 200;
                    m_Result = Result.Success;
                    return;
                }
                using var message = new HttpRequestMessage(new HttpMethod(verb), uri);
                if (body != null)
                {
                    message.Content = new ByteArrayContent(body);
                    message.Content.Headers.TryAddWithoutValidation("Content-Type", bodyType ?? "application/octet-stream");
                }
                foreach (KeyValuePair<string, string> header in headers)
                {
                    if (message.Headers.TryAddWithoutValidation(header.Key, header.Value)) continue;
                    if (message.Content == null) continue;
                    message.Content.Headers.Remove(header.Key);
                    message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                using HttpResponseMessage response = await s_Client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, timeoutCancel.Token);
                m_Code = (long)response.StatusCode;
                var received = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (KeyValuePair<string, IEnumerable<string>> header in response.Headers) received[header.Key] = string.Join(", ", header.Value);
                foreach (KeyValuePair<string, IEnumerable<string>> header in response.Content.Headers) received[header.Key] = string.Join(", ", header.Value);
                m_Headers = received;
                m_Charset = response.Content.Headers.ContentType?.CharSet;
                Interlocked.Exchange(ref m_Expected, response.Content.Headers.ContentLength ?? -1);
                using (Stream stream = await response.Content.ReadAsStreamAsync(timeoutCancel.Token))
                using (var buffer = new MemoryStream())
                {
                    byte[] chunk = new byte[81920];
                    int read;
                    while ((read = await stream.ReadAsync(chunk, 0, chunk.Length, timeoutCancel.Token)) > 0)
                    {
                        buffer.Write(chunk, 0, read);
                        Interlocked.Add(ref m_Received, read);
                    }
                    m_Body = buffer.ToArray();
                }
                if (m_Code >= 400)
                {
                    m_Result = Result.ProtocolError;
                    m_Error = "HTTP/1.1 " + m_Code + " " + response.ReasonPhrase;
                }
                else m_Result = Result.Success;
            }
            catch (OperationCanceledException)
            {
                m_Result = Result.ConnectionError;
                m_Error = m_Cancel.IsCancellationRequested ? "Request aborted" : "Request timeout";
            }
            catch (HttpRequestException e) when (e.InnerException is System.Net.Sockets.SocketException s
                                                  && s.SocketErrorCode == System.Net.Sockets.SocketError.HostNotFound)
            {
                m_Result = Result.ConnectionError;
                m_Error = "Cannot resolve destination host";
            }
            catch (Exception e) when (e is HttpRequestException || e is IOException || e is UnauthorizedAccessException || e is UriFormatException)
            {
                m_Result = Result.ConnectionError;
                m_Error = "Cannot connect to destination host";
            }
        }

        // On the main thread, when the operation is seen done.
        internal void Finish()
        {
            responseCode = m_Code;
            m_ResponseHeaders = m_Headers;
            if (m_Body != null) downloadHandler?.Receive(m_Body, m_Charset);
            error = m_Error;
            result = m_Result;
        }

        public void Dispose()
        {
            m_Cancel.Cancel();
            uploadHandler?.Dispose();
            downloadHandler?.Dispose();
        }

        // A random boundary of 40 letters and digits.
        public static byte[] GenerateBoundary()
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            var rnd = new System.Random();
            byte[] boundary = new byte[40];
            for (int i = 0; i < boundary.Length; i++) boundary[i] = (byte)chars[rnd.Next(chars.Length)];
            return boundary;
        }

        // The sections as multipart/form-data parts, each opened by the boundary line; the
        // closing boundary is left to the caller.
        public static byte[] SerializeFormSections(List<IMultipartFormSection> multipartFormSections, byte[] boundary)
        {
            string dashes = "--" + Encoding.UTF8.GetString(boundary);
            using var body = new MemoryStream();
            bool first = true;
            foreach (IMultipartFormSection section in multipartFormSections)
            {
                var head = new StringBuilder();
                if (!first) head.Append("\r\n");
                first = false;
                head.Append(dashes).Append("\r\n");
                head.Append("Content-Disposition: form-data; name=\"").Append(section.sectionName).Append('"');
                if (!string.IsNullOrEmpty(section.fileName)) head.Append("; filename=\"").Append(section.fileName).Append('"');
                head.Append("\r\n");
                if (!string.IsNullOrEmpty(section.contentType)) head.Append("Content-Type: ").Append(section.contentType).Append("\r\n");
                head.Append("\r\n");
                byte[] headBytes = Encoding.UTF8.GetBytes(head.ToString());
                body.Write(headBytes, 0, headBytes.Length);
                byte[] data = section.sectionData ?? new byte[0];
                body.Write(data, 0, data.Length);
            }
            return body.ToArray();
        }
    }

    public partial class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }

        public UnityWebRequest webRequest { get; }

        protected override float Progress() => webRequest.downloadProgress;

        protected override void OnFinished() => webRequest.Finish();
    }
}
