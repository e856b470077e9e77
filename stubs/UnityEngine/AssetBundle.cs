// Stand-in for the Unity engine's asset bundles and cache (AssetBundle, AssetBundleManifest, AssetBundleRequest, Caching, Hash128): bundles are engine assets, so nothing is found in them.
namespace UnityEngine
{
    public struct Hash128 { }

    public class AssetBundleRequest : AsyncOperation
    {
        internal AssetBundleRequest() { isDone = true; }

        public Object asset { get { return null; } }
        public Object[] allAssets { get { return new Object[0]; } }
    }

    public class AssetBundle : Object
    {
        public Object LoadAsset(string name) { return null; }
        public T LoadAsset<T>(string name) where T : Object { return null; }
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
