// Stand-in for the Unity engine (Unity is the host and cannot run here): upload handlers.
namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        private readonly byte[] payload;

        internal UploadHandler(byte[] data)
        {
            payload = data;
        }

        public byte[] data
        {
            get { return payload; }
        }

        // Sent as the Content-Type header (unless the request sets its own); null sends application/octet-stream.
        public string contentType { get; set; }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
            : base(data)
        {
        }
    }
}
