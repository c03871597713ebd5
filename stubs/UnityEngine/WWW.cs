// Stand-in for Unity's WWW: real HTTP (GET, or POST of raw data) through
// HttpClient on a background task. When the environment variable WWW_REDIRECT_URL is set (e.g.
// http://127.0.0.1:5099), every request's scheme, host and port are replaced by it.
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task task;
        byte[] data = new byte[0];
        string err;

        public WWW(string url) : this(url, null) { }
        /// <summary>A POST of postData (as a form body) when it is given, else a GET.</summary>
        public WWW(string url, byte[] postData) { task = Task.Run(() => Send(url, postData)); }

        public bool isDone { get { return task.IsCompleted; } }
        /// <summary>Null on success; "&lt;status&gt; &lt;reason&gt;" for an HTTP error; the failure's message otherwise.</summary>
        public string error { get { return isDone ? err : null; } }
        /// <summary>A new texture decoded from the downloaded bytes.</summary>
        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(data); return t; } }
        public string text { get { return isDone ? Encoding.UTF8.GetString(data) : ""; } }

        /// <summary>URL-encodes a string (spaces as '+').</summary>
        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }

        async Task Send(string address, byte[] postData)
        {
            try
            {
                var uri = new Uri(address);
                string redirect = Environment.GetEnvironmentVariable("WWW_REDIRECT_URL");
                if (!string.IsNullOrEmpty(redirect))
                {
                    var r = new Uri(redirect);
                    uri = new UriBuilder(uri) { Scheme = r.Scheme, Host = r.Host, Port = r.Port }.Uri;
                }
                var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
                if (postData != null)
                {
                    req.Content = new ByteArrayContent(postData);
                    req.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                }
                using (HttpResponseMessage resp = await client.SendAsync(req).ConfigureAwait(false))
                {
                    data = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (TaskCanceledException) { err = "Request timeout"; }
            catch (Exception ex) { err = ex.GetBaseException().Message; }
        }

        /// <summary>Blocks until the request ends (at most 60 s); used by the frame loop so a
        /// coroutine waiting on it resumes in the next frame whatever the network's speed.</summary>
        internal bool WaitUntilDone() { task.Wait(TimeSpan.FromSeconds(60)); return task.IsCompleted; }
    }
}
