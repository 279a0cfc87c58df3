// Stand-in for the Unity engine (Unity is the host and cannot run here): UnityWebRequest, with real HTTP.
// Every URL goes through Host.MapUrl (so every server host reaches the server stand-in); one HttpClient serves all
// requests. The transfer runs on a worker thread; its outcome is applied on the player loop's thread (Host.Post),
// so isDone, error and the handler's data change only between frames, as in Unity (progress and headers show while it runs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        // No proxy: every request goes to the server stand-in on this machine.
        private static readonly HttpClient Client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = Timeout.InfiniteTimeSpan };

        private readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly CancellationTokenSource abort = new CancellationTokenSource();
        private UnityWebRequestAsyncOperation operation;
        private Dictionary<string, string> responseHeaders;
        private DownloadHandler download;
        private UploadHandler upload;
        private string requestUrl;
        private string requestMethod;
        private long status;
        private long received;
        private long expected = -1;
        private string failure;
        private bool networkFailure;
        private bool sent;
        private bool finished;
        private bool disposed;

        public UnityWebRequest(string url)
            : this(url, "GET")
        {
        }

        public UnityWebRequest(string url, string method)
        {
            requestUrl = url;
            requestMethod = method;
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
            : this(url, method)
        {
            download = downloadHandler;
            upload = uploadHandler;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null);
        }

        // As Unity's: the text is sent URL-encoded as a form body (for JSON, use new UnityWebRequest(url, "POST") with an UploadHandlerRaw).
        public static UnityWebRequest Post(string uri, string postData)
        {
            UnityWebRequest request = new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), null);
            if (!string.IsNullOrEmpty(postData))
            {
                request.upload = new UploadHandlerRaw(Encoding.UTF8.GetBytes(WebUtility.UrlEncode(postData)));
                request.upload.contentType = "application/x-www-form-urlencoded";
            }
            return request;
        }

        public static UnityWebRequest Put(string uri, string bodyData)
        {
            return new UnityWebRequest(uri, "PUT", new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(bodyData)));
        }

        public DownloadHandler downloadHandler
        {
            get { CheckAlive(); return download; }
            set { CheckNotSent(); download = value; }
        }

        public UploadHandler uploadHandler
        {
            get { CheckAlive(); return upload; }
            set { CheckNotSent(); upload = value; }
        }

        public bool isDone
        {
            get { CheckAlive(); return finished; }
        }

        public bool isNetworkError
        {
            get { CheckAlive(); return finished && networkFailure; }
        }

        public bool isHttpError
        {
            get { CheckAlive(); return finished && !networkFailure && status >= 400; }
        }

        public string error
        {
            get { CheckAlive(); return finished ? failure : null; }
        }

        public long responseCode
        {
            get { CheckAlive(); return Interlocked.Read(ref status); }
        }

        public float downloadProgress
        {
            get
            {
                CheckAlive();
                if (finished)
                {
                    return 1f;
                }
                long total = Interlocked.Read(ref expected);
                return total > 0 ? (float)Interlocked.Read(ref received) / total : 0f;
            }
        }

        public void SetRequestHeader(string name, string value)
        {
            CheckNotSent();
            requestHeaders[name] = value;
        }

        // Case-insensitive; null until the response headers have arrived.
        public string GetResponseHeader(string name)
        {
            CheckAlive();
            Dictionary<string, string> headers = Volatile.Read(ref responseHeaders);
            return headers != null && headers.TryGetValue(name, out string value) ? value : null;
        }

        public Dictionary<string, string> GetResponseHeaders()
        {
            CheckAlive();
            return Volatile.Read(ref responseHeaders);
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            CheckAlive();
            if (sent)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin request");
            }
            sent = true;
            operation = new UnityWebRequestAsyncOperation();
            if (download is DownloadHandlerAssetBundle bundleHandler && bundleHandler.IsCached())
            {
                // A cached bundle is read from disk: no network at all.
                Host.Post(() => Finish(0, null, null));
                return operation;
            }
            string target = Host.MapUrl(requestUrl);
            byte[] body = upload?.data;
            string contentType = upload?.contentType;
            Task.Run(() => Transfer(target, body, contentType));
            return operation;
        }

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }
            disposed = true;
            if (sent && !finished)
            {
                abort.Cancel();
            }
        }

        private async Task Transfer(string target, byte[] body, string contentType)
        {
            byte[] data = null;
            string problem = null;
            try
            {
                using (HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(requestMethod), target))
                {
                    if (body != null)
                    {
                        message.Content = new ByteArrayContent(body);
                        message.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/octet-stream");
                    }
                    foreach (KeyValuePair<string, string> header in requestHeaders)
                    {
                        if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                        {
                            message.Content.Headers.Remove(header.Key);
                            message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                    }
                    using (HttpResponseMessage response = await Client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, abort.Token))
                    {
                        Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        foreach (KeyValuePair<string, IEnumerable<string>> header in response.Headers.Concat(response.Content.Headers))
                        {
                            headers[header.Key] = string.Join(", ", header.Value);
                        }
                        Interlocked.Exchange(ref expected, response.Content.Headers.ContentLength ?? -1);
                        Volatile.Write(ref responseHeaders, headers);
                        Interlocked.Exchange(ref status, (long)response.StatusCode);
                        using (Stream stream = await response.Content.ReadAsStreamAsync(abort.Token))
                        using (MemoryStream buffer = new MemoryStream())
                        {
                            byte[] chunk = new byte[81920];
                            int read;
                            while ((read = await stream.ReadAsync(chunk, 0, chunk.Length, abort.Token)) > 0)
                            {
                                buffer.Write(chunk, 0, read);
                                Interlocked.Add(ref received, read);
                            }
                            data = buffer.ToArray();
                        }
                        if (status >= 400)
                        {
                            problem = "HTTP/1.1 " + status + " " + response.ReasonPhrase;
                        }
                    }
                }
            }
            catch (OperationCanceledException) when (abort.IsCancellationRequested)
            {
                problem = "Request aborted";
            }
            catch (Exception)
            {
                problem = "Cannot connect to destination host";
            }
            bool network = problem != null && data == null;
            Host.Post(() => Finish(Interlocked.Read(ref status), data, problem, network));
        }

        private void Finish(long code, byte[] data, string problem, bool network = false)
        {
            status = code;
            failure = problem;
            networkFailure = network;
            if (!network && !disposed && download != null)
            {
                // The body reaches the handler even for an HTTP error, as in Unity; a handler may report its own error.
                string handlerError = download.Complete(data, code);
                if (handlerError != null && failure == null)
                {
                    failure = handlerError;
                    networkFailure = true;
                }
            }
            finished = true;
            operation.progressValue = 1f;
            operation.done = true;
        }

        private void CheckAlive()
        {
            if (disposed)
            {
                throw new ObjectDisposedException(nameof(UnityWebRequest), "The UnityWebRequest has been disposed");
            }
        }

        private void CheckNotSent()
        {
            CheckAlive();
            if (sent)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent and its properties can no longer be altered");
            }
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation()
        {
        }
    }
}
