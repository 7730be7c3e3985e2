// Stand-in for Unity's web requests (UnityEngine.Networking.UnityWebRequest, DownloadHandler, UnityEngine.WWW):
// real HTTP through .NET's HttpClient (which honours http_proxy), finishing in the background.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    // The game reads only the response's headers, never its body.
    public class DownloadHandler { }

    /// <summary>
    /// Keeps nothing in this stub, unlike Unity, whose buffer handler holds the downloaded body for
    /// its text and data properties; Send receives the body but drops it.
    /// </summary>
    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequest
    {
        public string url;
        public DownloadHandler downloadHandler;
        Dictionary<string, string> headers;

        public string error { get; private set; }
        public bool isError { get; private set; } // a network (system) error, not an HTTP status

        public UnityWebRequest(string url) { this.url = url; }

        public AsyncOperation Send()
        {
            var op = new AsyncOperation();
            Http.Fetch("GET", url, null, (h, body, err) =>
            {
                headers = h;
                error = err;
                isError = err != null;
                Interlocked.MemoryBarrier();
                op.isDone = true;
            });
            return op;
        }

        public string GetResponseHeader(string name) => headers != null && headers.TryGetValue(name, out string v) ? v : null;
    }

    static class Http
    {
        static readonly HttpClient client = new HttpClient();

        // Sends the request in the background; done(headers, body, error) runs when it ends.
        internal static void Fetch(string method, string url, HttpContent content, Action<Dictionary<string, string>, byte[], string> done)
        {
            Task.Run(async () =>
            {
                var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                try
                {
                    using var request = new HttpRequestMessage(new HttpMethod(method), url) { Content = content };
                    using HttpResponseMessage response = await client.SendAsync(request);
                    foreach (var h in response.Headers.Concat(response.Content.Headers)) headers[h.Key] = string.Join(", ", h.Value);
                    byte[] body = await response.Content.ReadAsByteArrayAsync();
                    done(headers, body, null);
                }
                catch (TaskCanceledException) { done(headers, null, "Request timeout"); }
                catch (Exception) { done(headers, null, "Cannot connect to destination host"); }
            });
        }
    }
}

namespace UnityEngine
{
    public class WWWForm { }

    public class WWW : CustomYieldInstruction
    {
        volatile bool done;
        string errorText, bodyText = "";
        Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        // With a form the request is a POST, as in Unity.
        public WWW(string url, WWWForm form)
        {
            // The form argument is ignored and an empty form body is posted, unlike Unity, which
            // sends the fields added to the WWWForm.
            var content = new FormUrlEncodedContent(new KeyValuePair<string, string>[0]);
            Networking.Http.Fetch("POST", url, content, (h, body, err) =>
            {
                headers = h;
                errorText = err;
                if (body != null) bodyText = System.Text.Encoding.UTF8.GetString(body);
                done = true;
            });
        }

        public bool isDone => done;
        public string error => done ? errorText : null;
        public string text => done ? bodyText : "";
        public Dictionary<string, string> responseHeaders => done ? headers : new Dictionary<string, string>();
        public override bool keepWaiting => !done;
    }
}
