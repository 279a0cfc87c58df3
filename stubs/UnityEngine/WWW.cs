// Stand-in for the Unity engine (Unity is the host and cannot run here): WWW, the old download class (a GET through UnityWebRequest).
using System;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly UnityWebRequest request;
        private readonly string url;

        public WWW(string url)
        {
            this.url = url;
            request = UnityWebRequest.Get(url);
            request.SendWebRequest();
        }

        public override bool keepWaiting
        {
            get { return !request.isDone; }
        }

        public byte[] bytes
        {
            get { return request.downloadHandler.data ?? new byte[0]; }
        }

        // Art is blank here: the downloaded image becomes a blank 8x8 placeholder texture named after the URL's file.
        public Texture2D texture
        {
            get { return new Texture2D(8, 8) { name = url.Split('?')[0].Substring(url.Split('?')[0].LastIndexOf('/') + 1) }; }
        }

        public void Dispose()
        {
            request.Dispose();
        }
    }
}
