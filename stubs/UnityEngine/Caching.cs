// Stand-in for the Unity engine (Unity is the host and cannot run here): Caching, the asset-bundle cache on disk.
// A cached bundle is the file <PersistentDataPath>/UnityCache/<name>/<hash>/__data, where name is the last part of
// the bundle's URL path (without the query), as Unity names cache entries.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Caching
    {
        public static bool ready
        {
            get { return true; }
        }

        public static bool IsVersionCached(string url, Hash128 hash)
        {
            return File.Exists(DataFile(url, hash));
        }

        public static bool ClearCachedVersion(string assetBundleName, Hash128 hash)
        {
            string folder = Path.GetDirectoryName(DataFile(assetBundleName, hash));
            if (!Directory.Exists(folder))
            {
                return false;
            }
            Directory.Delete(folder, true);
            return true;
        }

        public static bool ClearCache()
        {
            if (Directory.Exists(Root))
            {
                Directory.Delete(Root, true);
            }
            return true;
        }

        private static string Root
        {
            get { return Path.Combine(Host.PersistentDataPath, "UnityCache"); }
        }

        internal static string DataFile(string urlOrName, Hash128 hash)
        {
            return Path.Combine(Root, EntryName(urlOrName), hash.ToString(), "__data");
        }

        internal static byte[] Read(string url, Hash128 hash)
        {
            string file = DataFile(url, hash);
            return File.Exists(file) ? File.ReadAllBytes(file) : null;
        }

        internal static void Write(string url, Hash128 hash, byte[] data)
        {
            string file = DataFile(url, hash);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, data);
        }

        private static string EntryName(string urlOrName)
        {
            string path = urlOrName ?? "";
            int query = path.IndexOfAny(new[] { '?', '#' });
            if (query >= 0)
            {
                path = path.Substring(0, query);
            }
            return path.Substring(path.LastIndexOf('/') + 1);
        }
    }
}
