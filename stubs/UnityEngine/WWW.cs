// Stand-in for the Unity engine's WWW: a real HTTP GET (or file read) of the URL given, done in the background.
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

        public WWW(string url)
        {
            Task.Run(async () =>
            {
                try
                {
                    if (url.StartsWith("file://"))
                        data = File.ReadAllBytes(new Uri(url).LocalPath);
                    else
                        using (HttpResponseMessage response = await client.GetAsync(url))
                        {
                            data = await response.Content.ReadAsByteArrayAsync();
                            failure = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                }
                catch (Exception e)
                {
                    data = new byte[0];
                    failure = e.Message;
                }
                done = true;
            });
        }

        public bool isDone { get { return done; } }
        public string error { get { return done ? failure : null; } }
        public byte[] bytes { get { return done ? data : new byte[0]; } }
        public string text { get { return TextAsset.Decode(bytes); } }
        public AssetBundle assetBundle { get { return done && failure == null ? AssetBundle.FromArchive(data) : null; } }
        public override bool keepWaiting { get { return !done; } }

        /// <summary>
        /// Leaves the texture unchanged, unlike Unity's WWW, which loads the downloaded image into
        /// it.
        /// </summary>
        public void LoadImageIntoTexture(Texture2D texture) { }
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) { return new WWW(url); }
        public void Dispose() { }
    }
}
