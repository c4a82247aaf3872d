// Stand-in for the game engine (Unity): WWW, a web request over HttpClient. HttpClient takes its proxy from the
// standard HTTP_PROXY environment variable.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Headers are applied only with post data in this stub, while Unity's WWW also sends them on a
    /// GET.
    /// </summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<HttpResponseMessage> request;
        byte[] body;
        string failure;
        bool finished;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            var message = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
            {
                message.Content = new ByteArrayContent(postData);
                if (headers != null)
                    foreach (var h in headers) message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            request = client.SendAsync(message);
        }

        public bool isDone
        {
            get
            {
                if (!finished && request.IsCompleted) Finish();
                return finished;
            }
        }

        void Finish()
        {
            finished = true;
            try
            {
                HttpResponseMessage response = request.Result;
                body = response.Content.ReadAsByteArrayAsync().Result;
                if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { failure = (e.InnerException ?? e).Message; }
        }

        public string error => isDone ? failure : null;
        public byte[] bytes => isDone ? body : null;
        public string text => isDone && body != null ? System.Text.Encoding.UTF8.GetString(body) : "";

        public void Dispose() { }
    }
}
