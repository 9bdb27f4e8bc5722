// Stand-in for UnityEngine.Networking.UnityWebRequest: a real HTTP GET through System.Net.Http
// (so http_proxy is honoured). The request completes within the frame that first waits on it,
// so simulated time stays the same however long the network takes.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data;
        public string text => data == null ? null : System.Text.Encoding.UTF8.GetString(data);
    }

    public class UnityWebRequest
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string url;
        public bool isError;
        public string error;
        public DownloadHandler downloadHandler = new DownloadHandler();

        public static UnityWebRequest Get(string url) => new UnityWebRequest { url = url };

        public AsyncOperation Send() => new Request(Fetch());

        async Task Fetch()
        {
            try
            {
                using var response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                downloadHandler.data = await response.Content.ReadAsByteArrayAsync();
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
            {
                isError = true;
                error = e.Message;
            }
        }

        class Request : AsyncOperation
        {
            readonly Task task;
            public Request(Task task) { this.task = task; }
            public override bool isDone { get { task.Wait(); return true; } }
        }
    }
}
