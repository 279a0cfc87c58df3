// Stand-in for the UnitySocketIO plug-in: the event handed to On handlers.
namespace UnitySocketIO.Events
{
    public class SocketIOEvent
    {
        /// <summary>
        /// The event's JSON payload text, exactly as the server sent it.
        /// </summary>
        public string data;
    }
}
