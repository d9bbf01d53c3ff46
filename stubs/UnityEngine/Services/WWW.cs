// Stand-in for the Unity engine: WWW, the old HTTP request object. new WWW(url, postData) sends a real HTTP
// POST (a GET when postData is null) through HttpClient without blocking; isDone turns true on a later
// frame of the player loop once the answer is in. error is null on success, else Unity-like text such as
// "Cannot connect to destination host" or "404 Not Found"; text is the body as UTF-8.
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseCookies = false, AllowAutoRedirect = true })
        {
            Timeout = Timeout.InfiniteTimeSpan,
        };

        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly Task<(byte[] body, string error)> request;
        readonly int startFrame = PlayerLoop.s_FrameCount;
        bool done;
        bool subscribed;
        byte[] body;
        string failure;

        public WWW(string url, byte[] postData)
        {
            request = Send(url, postData, cancel.Token);
            PlayerLoop.onFrame += OnFrame;
            subscribed = true;
        }

        /// <summary>True from the first frame after the answer (or the failure) has arrived.</summary>
        public bool isDone => done;

        /// <summary>Null while running and on success; the reason otherwise.</summary>
        public string error => done ? failure : null;

        /// <summary>The body as UTF-8 text; empty until done.</summary>
        public string text
        {
            get
            {
                if (!done || body == null) return string.Empty;
                int skip = body.Length >= 3 && body[0] == 0xEF && body[1] == 0xBB && body[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(body, skip, body.Length - skip);
            }
        }

        /// <summary>Stops a running request and lets the object go.</summary>
        public void Dispose()
        {
            Unsubscribe();
            if (!request.IsCompleted) cancel.Cancel();
        }

        void OnFrame()
        {
            // The frame that was running when the request started does not count: isDone turns true on a later one.
            if (PlayerLoop.s_FrameCount <= startFrame || !request.IsCompleted) return;
            if (request.IsCompletedSuccessfully) (body, failure) = request.Result;
            else (body, failure) = (null, request.Exception?.GetBaseException().Message ?? "Request aborted");
            done = true;
            Unsubscribe();
        }

        void Unsubscribe()
        {
            if (!subscribed) return;
            subscribed = false;
            PlayerLoop.onFrame -= OnFrame;
        }

        static async Task<(byte[] body, string error)> Send(string url, byte[] postData, CancellationToken token)
        {
            HttpRequestMessage message;
            try
            {
                message = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            }
            catch (Exception e) when (e is UriFormatException || e is ArgumentException || e is InvalidOperationException)
            {
                return (null, "Malformed URL");
            }
            if (postData != null)
            {
                message.Content = new ByteArrayContent(postData);
                message.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
            }

            try
            {
                using (message)
                using (HttpResponseMessage response = await client.SendAsync(message, HttpCompletionOption.ResponseContentRead, token).ConfigureAwait(false))
                {
                    byte[] bytes = await response.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
                    if (response.IsSuccessStatusCode) return (bytes, null);
                    int code = (int)response.StatusCode;
                    string reason = string.IsNullOrEmpty(response.ReasonPhrase) ? ((HttpStatusCode)code).ToString() : response.ReasonPhrase;
                    return (bytes, code + " " + reason);
                }
            }
            catch (HttpRequestException e)
            {
                if (e.HttpRequestError == HttpRequestError.NameResolutionError) return (null, "Cannot resolve destination host");
                if (e.HttpRequestError == HttpRequestError.ConnectionError || e.HttpRequestError == HttpRequestError.SecureConnectionError)
                    return (null, "Cannot connect to destination host");
                return (null, e.Message);
            }
            catch (OperationCanceledException)
            {
                return (null, "Request aborted");
            }
        }
    }
}
