// Stand-in for the Unity engine (UnityEngine web-request module; UnityEngine.Networking): UnityWebRequest sends its
// request for real through .NET's HttpClient, on a background task; its state is polled as in Unity.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>The body of the response; isDone once the whole response has come (whatever its HTTP status).</summary>
    public class DownloadHandler : IDisposable
    {
        internal volatile byte[] m_Data;
        internal volatile bool m_Done;
        public bool isDone => m_Done;
        public byte[] data => m_Data;
        public string text
        {
            get
            {
                var d = m_Data;
                if (d == null) return null;
                int skip = d.Length >= 3 && d[0] == 0xEF && d[1] == 0xBB && d[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(d, skip, d.Length - skip);
            }
        }
        public void Dispose() { }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress = 0, Success = 1, ConnectionError = 2, ProtocolError = 3, DataProcessingError = 4 }

        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        readonly string method;
        readonly byte[] body;
        readonly string contentType;
        CancellationTokenSource cts;
        volatile bool sent, done, aborted;
        volatile string m_Error;
        int m_Result;

        UnityWebRequest(string url, string method, byte[] body, string contentType)
        {
            this.url = url; this.method = method; this.body = body; this.contentType = contentType;
            downloadHandler = new DownloadHandler();
        }

        public string url { get; }
        /// <summary>Seconds; 0 means no timeout.</summary>
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone => done;
        /// <summary>Null without an error; Unity's wording for the usual failures.</summary>
        public string error => m_Error;
        public Result result => (Result)Volatile.Read(ref m_Result);

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET", null, null);
        /// <summary>The fields are sent url-encoded (application/x-www-form-urlencoded).</summary>
        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            var sb = new StringBuilder();
            foreach (var kv in formFields)
            {
                if (sb.Length > 0) sb.Append('&');
                sb.Append(Uri.EscapeDataString(kv.Key)).Append('=').Append(Uri.EscapeDataString(kv.Value ?? ""));
            }
            return new UnityWebRequest(uri, "POST", Encoding.UTF8.GetBytes(sb.ToString()), "application/x-www-form-urlencoded");
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (sent) throw new InvalidOperationException("UnityWebRequest has already been sent; its state cannot be changed");
            sent = true;
            var op = new UnityWebRequestAsyncOperation();
            cts = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            _ = Run(op, cts.Token);
            return op;
        }

        async Task Run(UnityWebRequestAsyncOperation op, CancellationToken token)
        {
            try
            {
                using var msg = new HttpRequestMessage(new HttpMethod(method), url);
                if (body != null)
                {
                    msg.Content = new ByteArrayContent(body);
                    msg.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                }
                using var resp = await client.SendAsync(msg, token).ConfigureAwait(false);
                byte[] data = await resp.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
                if (downloadHandler != null) { downloadHandler.m_Data = data; downloadHandler.m_Done = true; }
                if ((int)resp.StatusCode >= 400)
                {
                    m_Error = "HTTP/" + resp.Version.ToString(2) + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    Volatile.Write(ref m_Result, (int)Result.ProtocolError);
                }
                else Volatile.Write(ref m_Result, (int)Result.Success);
            }
            catch (OperationCanceledException)
            {
                m_Error = aborted ? "Request aborted" : "Request timeout";
                Volatile.Write(ref m_Result, (int)Result.ConnectionError);
            }
            catch (HttpRequestException e)
            {
                m_Error = e.HttpRequestError == HttpRequestError.NameResolutionError ? "Cannot resolve destination host" : "Cannot connect to destination host";
                Volatile.Write(ref m_Result, (int)Result.ConnectionError);
            }
            catch (Exception e) when (e is InvalidOperationException || e is UriFormatException || e is ArgumentException)
            {
                m_Error = "Malformed URL";
                Volatile.Write(ref m_Result, (int)Result.ConnectionError);
            }
            // Completion is flagged from a thread-pool thread as soon as the response has been
            // read. In Unity, requests are completed on the main thread, so here isDone can turn
            // true in the middle of a frame.
            op.done = true;
            done = true;
        }

        /// <summary>A request still under way is aborted.</summary>
        public void Dispose()
        {
            if (!sent || done || cts == null) return;
            aborted = true;
            try { cts.Cancel(); } catch (ObjectDisposedException) { }
        }
    }
}
