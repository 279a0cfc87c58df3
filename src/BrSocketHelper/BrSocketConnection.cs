using Constants;
using UnityEngine;
using UnitySocketIO;
using Valralix.Models;

namespace BrSocketHelper
{
    public static class BrSocketConnection
    {
        /// <summary>
        /// On every connect, reconnects included, authenticates with the stored token; the server
        /// answers "Authenticated". Then connects.
        /// </summary>
        public static void ConnectAndAuthenSocket(SocketIOController io)
        {
            io.On("connect", (authenSocket) =>
            {
                AuthSocket authSock = new AuthSocket
                {
                    token = PlayerPrefs.GetString(PersistentKey.Token, "YOUR_DEFAULT_TOKEN")
                };

                io.Emit("authenticate", JsonUtility.ToJson(authSock));
            });

            io.Connect();
        }
    }
}
