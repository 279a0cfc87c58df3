// Stand-in for the game's servers: the socket endpoint (lobby and Br game sockets) in the UnitySocketIO stand-in's wire format.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace GameServer
{
    public static class SocketServer
    {
        public const string LobbyHost = "sk.lobby-host.example";

        public static void Map(WebApplication app, ServerState state)
        {
            var hub = new SocketHub(state);
            var br = new BrGame(state, hub);
            hub.Game = br.Handle;
            state.BalanceChanged += hub.PushBalance;
            var stopping = app.Lifetime.ApplicationStopping;
            stopping.Register(hub.AbortAll);
            Task.Run(() => br.Run(stopping));
            app.Map("/socket.io", hub.Accept);
        }
    }

    // One WebSocket: the host it was opened for (?host=), its user once authenticated, and the Br room it entered.
    public class SocketConnection
    {
        public string Host;
        public User User;
        public BrRoom Room;
        public bool BrLobby;
        public WebSocket Socket;
        public readonly Channel<string> Outbox = Channel.CreateUnbounded<string>();

        public void Send(string eventName, JsonNode data)
        {
            SendText(Message(eventName, data));
        }

        public void SendText(string message)
        {
            Outbox.Writer.TryWrite(message);
        }

        public static string Message(string eventName, JsonNode data)
        {
            return new JsonObject { ["event"] = eventName, ["data"] = data.ToJsonString() }.ToJsonString();
        }
    }

    public class SocketHub
    {
        public readonly ServerState State;
        public readonly List<SocketConnection> Connections = new List<SocketConnection>();
        // Answers one event of an authenticated connection: the ack reply, or null when the event is not the game's.
        public Func<SocketConnection, string, JsonNode, JsonNode> Game;

        public SocketHub(ServerState state)
        {
            State = state;
        }

        public async Task Accept(HttpContext context)
        {
            if (!context.WebSockets.IsWebSocketRequest)
            {
                context.Response.StatusCode = 400;
                return;
            }
            var conn = new SocketConnection { Host = context.Request.Query["host"], Socket = await context.WebSockets.AcceptWebSocketAsync() };
            lock (State.Lock)
            {
                Connections.Add(conn);
            }
            var writer = Task.Run(() => Write(conn));
            try
            {
                await Read(conn);
            }
            catch (WebSocketException)
            {
            }
            catch (OperationCanceledException)
            {
            }
            lock (State.Lock)
            {
                Connections.Remove(conn);
            }
            conn.Outbox.Writer.TryComplete();
            await writer;
            if (conn.Socket.State == WebSocketState.CloseReceived)
            {
                await conn.Socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
            }
        }

        async Task Read(SocketConnection conn)
        {
            var buffer = new byte[8192];
            var message = new MemoryStream();
            while (true)
            {
                var result = await conn.Socket.ReceiveAsync(buffer, CancellationToken.None);
                if (result.MessageType == WebSocketMessageType.Close)
                {
                    return;
                }
                message.Write(buffer, 0, result.Count);
                if (result.EndOfMessage)
                {
                    Receive(conn, Encoding.UTF8.GetString(message.ToArray()));
                    message.SetLength(0);
                }
            }
        }

        async Task Write(SocketConnection conn)
        {
            try
            {
                await foreach (var text in conn.Outbox.Reader.ReadAllAsync())
                {
                    await conn.Socket.SendAsync(Encoding.UTF8.GetBytes(text), WebSocketMessageType.Text, true, CancellationToken.None);
                }
            }
            catch (WebSocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        // {"event":"name","data":"<payload text>","id":7}; the reply to an "id" goes back as {"ack":7,"data":"<reply text>"}.
        void Receive(SocketConnection conn, string text)
        {
            var frame = JsonNode.Parse(text);
            var eventName = (string)frame["event"];
            var payload = Parse((string)frame["data"]);
            var id = frame["id"];
            JsonNode reply;
            lock (State.Lock)
            {
                reply = Handle(conn, eventName, payload);
            }
            if (id != null)
            {
                var ack = new JsonObject { ["ack"] = id.DeepClone(), ["data"] = (reply ?? Reply(1, "Unknown event " + eventName)).ToJsonString() };
                conn.SendText(ack.ToJsonString());
            }
        }

        static JsonNode Parse(string text)
        {
            try
            {
                return string.IsNullOrEmpty(text) ? null : JsonNode.Parse(text);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        JsonNode Handle(SocketConnection conn, string eventName, JsonNode payload)
        {
            if (eventName == "authenticate")
            {
                Authenticate(conn, payload is JsonObject ? (string)payload["token"] : null);
                return null;
            }
            if (conn.User == null)
            {
                return Reply(1, "Not authenticated");
            }
            return Game(conn, eventName, payload);
        }

        // "authenticate" {token}: "Authenticated", or "Unauthorized" for an unknown token. An earlier connection of the same
        // token on the same host is told it was logged in elsewhere and gets nothing more.
        void Authenticate(SocketConnection conn, string token)
        {
            var user = State.ByToken(token);
            if (user == null)
            {
                conn.Send("Unauthorized", Reply(1, "Unknown token"));
                return;
            }
            foreach (var other in Connections.Where(c => c != conn && c.User == user && c.Host == conn.Host).ToList())
            {
                var session = Reply(1, "This account has logged in on another device");
                session["data"] = new JsonObject { ["game"] = other.Room != null ? "br" : "", ["room"] = other.Room?.Id ?? "" };
                other.Send("disconnectTrigger", session);
                other.User = null;
                other.Room = null;
            }
            conn.User = user;
            conn.Send("Authenticated", new JsonObject());
        }

        // "updatePlayerBalance" {data:{wallet:{balance}, message}} to the user's lobby connections.
        public void PushBalance(User user, string message)
        {
            lock (State.Lock)
            {
                foreach (var conn in Connections.Where(c => c.User == user && c.Host == SocketServer.LobbyHost))
                {
                    conn.Send("updatePlayerBalance", new JsonObject
                    {
                        ["data"] = new JsonObject { ["wallet"] = new JsonObject { ["balance"] = user.balance }, ["message"] = message }
                    });
                }
            }
        }

        public void AbortAll()
        {
            lock (State.Lock)
            {
                foreach (var conn in Connections)
                {
                    conn.Socket.Abort();
                }
            }
        }

        public static JsonObject Reply(int code, string message)
        {
            return new JsonObject { ["status"] = new JsonObject { ["code"] = code, ["message"] = message } };
        }
    }
}
