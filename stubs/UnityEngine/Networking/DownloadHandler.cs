// Stand-in for the Unity engine (Unity is the host and cannot run here): download handlers.
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        private byte[] received;

        public byte[] data
        {
            get { return received; }
        }

        public string text
        {
            get { return received == null ? null : Encoding.UTF8.GetString(received); }
        }

        // Runs on the loop's thread when the transfer ends (data is null for a bundle read from the cache);
        // returns an error text when the handler cannot use what came.
        internal virtual string Complete(byte[] body, long responseCode)
        {
            received = body;
            return null;
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        private readonly string url;
        private readonly Hash128 hash;
        private readonly bool cached;
        private AssetBundle bundle;

        internal DownloadHandlerAssetBundle(string url, uint crc)
        {
            this.url = url;
        }

        internal DownloadHandlerAssetBundle(string url, Hash128 hash, uint crc)
        {
            this.url = url;
            this.hash = hash;
            cached = true;
        }

        public static AssetBundle GetContent(UnityWebRequest www)
        {
            return ((DownloadHandlerAssetBundle)www.downloadHandler).bundle;
        }

        internal bool IsCached()
        {
            return cached && Caching.IsVersionCached(url, hash);
        }

        // The CRC is not checked: the stand-in's bundle files carry none.
        internal override string Complete(byte[] body, long responseCode)
        {
            base.Complete(null, responseCode);
            if (body == null && cached)
            {
                body = Caching.Read(url, hash);
            }
            else if (responseCode >= 400)
            {
                return null;
            }
            bundle = AssetBundle.Load(body, url);
            if (bundle == null)
            {
                return "Failed to decompress data for the AssetBundle '" + url + "'.";
            }
            if (cached && responseCode != 0)
            {
                Caching.Write(url, hash, body);
            }
            return null;
        }
    }
}
