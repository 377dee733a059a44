// Stand-in for the Unity engine, not Unity itself: web requests over HttpClient. When WEB_HOST is set
// (for example http://127.0.0.1:3000), every request goes to that scheme, host and port with its own path.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        static readonly HttpClient client = new HttpClient();
        readonly HttpRequestMessage request;
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public Result result { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError => result == Result.ConnectionError;

        UnityWebRequest(HttpMethod method, string url, HttpContent content) =>
            request = new HttpRequestMessage(method, url) { Content = content };

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(HttpMethod.Get, uri, null);

        public static UnityWebRequest Post(string uri, WWWForm formData) =>
            new UnityWebRequest(HttpMethod.Post, uri, new FormUrlEncodedContent(formData.fields));

        public void Dispose() => request.Dispose();

        public UnityWebRequestAsyncOperation SendWebRequest() => new UnityWebRequestAsyncOperation { task = Send() };

        async Task Send()
        {
            var host = Environment.GetEnvironmentVariable("WEB_HOST");
            if (!string.IsNullOrEmpty(host)) request.RequestUri = new Uri(new Uri(host), request.RequestUri.PathAndQuery);
            try
            {
                var response = await client.SendAsync(request);
                downloadHandler.text = await response.Content.ReadAsStringAsync();
                result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                if (result != Result.Success) error = $"HTTP/1.1 {(int)response.StatusCode} {response.ReasonPhrase}";
            }
            catch (HttpRequestException e)
            {
                result = Result.ConnectionError;
                error = e.Message;
            }
        }
    }
}
