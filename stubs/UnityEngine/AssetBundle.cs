// Stand-in for the Unity engine's asset bundles and cache (AssetBundle, AssetBundleManifest, AssetBundleRequest, Caching, Hash128).
// A bundle here is a zip archive of its assets; only text assets are found in it, since prefabs, textures and sounds are engine assets.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public struct Hash128 { }

    public class AssetBundleRequest : AsyncOperation
    {
        internal AssetBundleRequest() { isDone = true; }

        /// <summary>
        /// Always null here, even for an asset LoadAsset finds.
        /// </summary>
        public Object asset { get { return null; } }
        public Object[] allAssets { get { return new Object[0]; } }
    }

    public class AssetBundle : Object
    {
        readonly Dictionary<string, byte[]> texts = new Dictionary<string, byte[]>();

        internal static AssetBundle FromArchive(byte[] data)
        {
            AssetBundle bundle = new AssetBundle();
            try
            {
                using (ZipArchive archive = new ZipArchive(new MemoryStream(data)))
                    foreach (ZipArchiveEntry entry in archive.Entries)
                        using (MemoryStream text = new MemoryStream())
                        {
                            entry.Open().CopyTo(text);
                            bundle.texts[Path.GetFileNameWithoutExtension(entry.Name)] = text.ToArray();
                        }
            }
            catch (InvalidDataException)
            {
                return null;
            }
            return bundle;
        }

        public Object LoadAsset(string name) { return LoadAsset<TextAsset>(name); }
        public T LoadAsset<T>(string name) where T : Object
        {
            byte[] text;
            // Any type but TextAsset gives null here, where Unity would load it.
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset)) || !texts.TryGetValue(name, out text)) return null;
            return (T)(Object)new TextAsset(text) { name = name };
        }
        public AssetBundleRequest LoadAssetAsync(string name) { return new AssetBundleRequest(); }
        public AssetBundleRequest LoadAllAssetsAsync<T>() { return new AssetBundleRequest(); }
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public class AssetBundleManifest : Object
    {
        public string[] GetAllAssetBundles() { return new string[0]; }
        public Hash128 GetAssetBundleHash(string assetBundleName) { return default(Hash128); }
    }

    public static class Caching
    {
        public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;
        public static bool ready { get { return true; } }
        public static bool IsVersionCached(string url, Hash128 hash) { return false; }
    }
}
