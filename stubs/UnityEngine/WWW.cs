// Stand-in for the Unity engine's web requests (WWW, UnityWebRequest): a real HTTP GET (or file read) of the URL given, done in the background.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        volatile bool done;
        byte[] data;
        string failure;

        public WWW(string url) { Fetch(url, (bytes, error) => { data = bytes; failure = error; done = true; }); }

        internal static void Fetch(string url, Action<byte[], string> finished)
        {
            Task.Run(async () =>
            {
                try
                {
                    if (url.StartsWith("file://"))
                    {
                        finished(File.ReadAllBytes(new Uri(url).LocalPath), null);
                        return;
                    }
                    using (HttpResponseMessage response = await client.GetAsync(url))
                    {
                        byte[] body = await response.Content.ReadAsByteArrayAsync();
                        finished(body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
                    }
                }
                catch (Exception e)
                {
                    finished(new byte[0], e.Message);
                }
            });
        }

        public bool isDone { get { return done; } }
        public string error { get { return done ? failure : null; } }
        public byte[] bytes { get { return done ? data : new byte[0]; } }
        public string text { get { return TextAsset.Decode(bytes); } }
        public AssetBundle assetBundle { get { return done && failure == null ? AssetBundle.FromArchive(data) : null; } }
        public override bool keepWaiting { get { return !done; } }

        public void LoadImageIntoTexture(Texture2D texture) { }
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) { return new WWW(url); }
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] bytes = new byte[0];

        public string text { get { return TextAsset.Decode(bytes); } }
    }

    public class UnityWebRequest : IDisposable
    {
        readonly string url;
        readonly AsyncOperation operation = new AsyncOperation();

        UnityWebRequest(string url) { this.url = url; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public string error { get; private set; }

        public AsyncOperation SendWebRequest()
        {
            WWW.Fetch(url, (bytes, failure) => { downloadHandler.bytes = bytes; error = failure; operation.isDone = true; });
            return operation;
        }

        public void Dispose() { }
    }
}
