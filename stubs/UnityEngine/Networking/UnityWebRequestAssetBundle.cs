// Stand-in for the Unity engine (Unity is the host and cannot run here): UnityWebRequestAssetBundle.
namespace UnityEngine.Networking
{
    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri)
        {
            return new UnityWebRequest(uri, "GET", new DownloadHandlerAssetBundle(uri, 0), null);
        }

        // With a hash the bundle is kept in the cache (Caching) and read from there while that version is cached.
        public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc)
        {
            return new UnityWebRequest(uri, "GET", new DownloadHandlerAssetBundle(uri, hash, crc), null);
        }
    }
}
