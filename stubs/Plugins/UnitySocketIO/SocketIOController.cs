// Stand-in for the UnitySocketIO plug-in: SocketIOController over a System.Net.WebSockets client talking to the server stand-in.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnitySocketIO.Events;
using UnitySocketIO.SocketIO;

namespace UnitySocketIO
{
    /// <summary>
    /// Wire format: one JSON text message per frame.
    /// client → server: {"event":"name","data":"payload text","id":7} ("id" only when an ack is wanted);
    /// server → client: {"event":"name","data":"payload text"}, an ack reply {"ack":7,"data":"reply text"}.
    /// The socket URL is Host.MapUrl("ws://url:port/socket.io/") + "?host=url". "connect" is raised
    /// once the socket is open and "disconnect" when an open socket drops; a dropped or failed
    /// socket is opened again every reconnectTime ms until Close. Every callback runs on the
    /// player loop's thread.
    /// </summary>
    public class SocketIOController : MonoBehaviour
    {
        private SocketIOSettings settings;
        private readonly Dictionary<string, List<Action<SocketIOEvent>>> handlers = new Dictionary<string, List<Action<SocketIOEvent>>>();
        private readonly ConcurrentDictionary<int, Action<string>> acks = new ConcurrentDictionary<int, Action<string>>();
        private int lastAckId;
        private Connection connection;

        /// <summary>
        /// Keeps the settings for the next Connect; calling it again replaces them.
        /// </summary>
        public void SetSocket(SocketIOSettings settings)
        {
            this.settings = settings;
        }

        public void On(string e, Action<SocketIOEvent> callback)
        {
            if (!handlers.TryGetValue(e, out var list))
            {
                list = new List<Action<SocketIOEvent>>();
                handlers[e] = list;
            }
            list.Add(callback);
        }

        public void Connect()
        {
            if (connection != null)
            {
                return;
            }
            string url = Host.MapUrl("ws://" + settings.url + ":" + settings.port + "/socket.io/") + "?host=" + settings.url;
            connection = new Connection(this, new Uri(url), settings.reconnectTime);
        }

        public void Close()
        {
            if (connection == null)
            {
                return;
            }
            connection.Close();
            connection = null;
        }

        public void Emit(string e, string data)
        {
            connection?.Send(JsonSerializer.Serialize(new { @event = e, data }));
        }

        public void Emit(string e, string data, Action<string> action)
        {
            int id = Interlocked.Increment(ref lastAckId);
            acks[id] = action;
            connection?.Send(JsonSerializer.Serialize(new { @event = e, data, id }));
        }

        private void OnDestroy()
        {
            Close();
        }

        private void Raise(string e, string data)
        {
            if (!handlers.TryGetValue(e, out var list))
            {
                return;
            }
            var socketEvent = new SocketIOEvent { data = data };
            foreach (var handler in list.ToArray())
            {
                try
                {
                    handler(socketEvent);
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex);
                }
            }
        }

        /// <summary>
        /// One Connect..Close session: the socket, its reconnect loop and its ordered sends.
        /// </summary>
        private sealed class Connection
        {
            private readonly SocketIOController owner;
            private readonly Uri uri;
            private readonly int reconnectTime;
            private readonly CancellationTokenSource closing = new CancellationTokenSource();
            private readonly object gate = new object();
            private ClientWebSocket socket;
            private Task sending = Task.CompletedTask;
            private bool closed;

            public Connection(SocketIOController owner, Uri uri, int reconnectTime)
            {
                this.owner = owner;
                this.uri = uri;
                this.reconnectTime = reconnectTime;
                Task.Run(Run);
            }

            public void Close()
            {
                closed = true;
                closing.Cancel();
            }

            /// <summary>
            /// Queued behind earlier sends; dropped when the socket is not open.
            /// </summary>
            public void Send(string frame)
            {
                lock (gate)
                {
                    var ws = socket;
                    if (ws == null)
                    {
                        return;
                    }
                    var bytes = new ArraySegment<byte>(Encoding.UTF8.GetBytes(frame));
                    sending = sending.ContinueWith(_ => ws.SendAsync(bytes, WebSocketMessageType.Text, true, CancellationToken.None)).Unwrap();
                }
            }

            private async Task Run()
            {
                while (!closing.IsCancellationRequested)
                {
                    using (var ws = new ClientWebSocket())
                    {
                        bool opened = false;
                        try
                        {
                            await ws.ConnectAsync(uri, closing.Token);
                            lock (gate)
                            {
                                socket = ws;
                            }
                            opened = true;
                            Post(() => owner.Raise("connect", null));
                            await Receive(ws);
                        }
                        catch (Exception)
                        {
                            // Refused, dropped or closed: handled below like a drop.
                        }
                        lock (gate)
                        {
                            socket = null;
                        }
                        if (opened)
                        {
                            Post(() => owner.Raise("disconnect", null));
                        }
                    }
                    try
                    {
                        await Task.Delay(reconnectTime, closing.Token);
                    }
                    catch (OperationCanceledException)
                    {
                    }
                }
            }

            private async Task Receive(ClientWebSocket ws)
            {
                var buffer = new byte[8192];
                var message = new MemoryStream();
                while (true)
                {
                    var result = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), closing.Token);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        return;
                    }
                    message.Write(buffer, 0, result.Count);
                    if (result.EndOfMessage)
                    {
                        OnMessage(Encoding.UTF8.GetString(message.ToArray()));
                        message.SetLength(0);
                    }
                }
            }

            private void OnMessage(string text)
            {
                using (var doc = JsonDocument.Parse(text))
                {
                    var root = doc.RootElement;
                    string data = root.TryGetProperty("data", out var d) ? d.GetString() : null;
                    if (root.TryGetProperty("ack", out var ack))
                    {
                        if (owner.acks.TryRemove(ack.GetInt32(), out var callback))
                        {
                            Post(() => callback(data));
                        }
                    }
                    else
                    {
                        string e = root.GetProperty("event").GetString();
                        Post(() => owner.Raise(e, data));
                    }
                }
            }

            /// <summary>
            /// Runs the action on the player loop's thread, unless Close came first.
            /// </summary>
            private void Post(Action action)
            {
                Host.Post(() =>
                {
                    if (closed)
                    {
                        return;
                    }
                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError(ex);
                    }
                });
            }
        }
    }
}
