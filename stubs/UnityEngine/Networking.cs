// Stand-in for the Unity engine: UnityWebRequest, doing real HTTP through HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Requests run on the thread pool through one shared HttpClient, and WWWForm fields become a
    /// URL-encoded POST body. The result, error, code and text are written on that thread, and the
    /// operation's done flag is set last, so code polling isDone finds them filled in.
    /// </summary>
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, int value) => fields.Add(new KeyValuePair<string, string>(fieldName, value.ToString()));
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal volatile bool done;

        public override bool isDone => done;
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        private static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        static UnityWebRequest()
        {
            // Each request has a connection of its own, so a restarted server is reached afresh.
            client.DefaultRequestHeaders.ConnectionClose = true;
        }

        private readonly string url;
        private readonly WWWForm form;

        /// <summary>Seconds; 0 waits without end.</summary>
        public int timeout;
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        private UnityWebRequest(string url, WWWForm form)
        {
            this.url = url;
            this.form = form;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, null);
        public static UnityWebRequest Post(string uri, WWWForm formData) => new UnityWebRequest(uri, formData);
        public static string EscapeURL(string s) => Uri.EscapeDataString(s);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            UnityWebRequestAsyncOperation operation = new UnityWebRequestAsyncOperation();
            Task.Run(async () =>
            {
                using CancellationTokenSource cancel = new CancellationTokenSource();
                if (timeout > 0) cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
                try
                {
                    using HttpResponseMessage response = form == null
                        ? await client.GetAsync(url, cancel.Token)
                        : await client.PostAsync(url, new FormUrlEncodedContent(form.fields), cancel.Token);
                    responseCode = (long)response.StatusCode;
                    downloadHandler.text = await response.Content.ReadAsStringAsync(cancel.Token);
                    if (response.IsSuccessStatusCode)
                    {
                        result = Result.Success;
                    }
                    else
                    {
                        error = $"HTTP/1.1 {responseCode} {response.ReasonPhrase}";
                        result = Result.ProtocolError;
                    }
                }
                catch (OperationCanceledException)
                {
                    error = "Request timeout";
                    result = Result.ConnectionError;
                }
                catch (HttpRequestException)
                {
                    error = "Cannot connect to destination host";
                    result = Result.ConnectionError;
                }
                operation.done = true;
            });
            return operation;
        }

        /// <summary>
        /// Does nothing here, whereas Unity's Dispose releases the request and aborts one still
        /// running. A sent request finishes in the background regardless.
        /// </summary>
        public void Dispose() { }
    }
}
