// Stand-in for the game's servers: the "Br" game socket (six seats, pick one of three), lobby and room events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    // A stand-in for another person at the table: sits down with the first real user, picks at random.
    public class BrComputer
    {
        public string _id;
        public string nickname;
        public int avatar;
        public double balance;
    }

    public class BrSeat
    {
        public int Sequence;
        public User User;
        public BrComputer Computer;
        // Rounds in a row this user took part in without picking.
        public int Idle;
        // This round's pick (0, 1, 2), -1 while none.
        public int Pick = -1;
        // A computer picks on the pick countdown tick with this cd.
        public int PickAt;

        public string Id => User != null ? User._id : Computer._id;
        public string Nickname => User != null ? User.nickname : Computer.nickname;
        public int Avatar => User != null ? User.avatar : Computer.avatar;
        public double Balance => User != null ? User.balance : Computer.balance;
    }

    public class BrTable
    {
        public string Id;
        public string Name;
        public string Tier;
        public JsonNode Limit;
        public List<BrRoom> Rooms = new List<BrRoom>();
    }

    public class BrRoom
    {
        public string Id;
        public string Name;
        public string Slug;
        public string GameId;
        public BrTable Table;
        public double MaxBet;
        public double MinBalance;
        public List<BrComputer> Computers = new List<BrComputer>();
        public BrSeat[] Seats = new BrSeat[6];
        public string Status = "WAITING";
        public int Cd;
        public List<BrSeat> Participants = new List<BrSeat>();
        public JsonArray Summary = new JsonArray();

        public IEnumerable<BrSeat> Seated => Seats.Where(s => s != null);
        public BrSeat SeatOf(User user) => Seated.FirstOrDefault(s => s.User == user);
    }

    public partial class BrGame
    {
        static readonly string[] Tiers = { "low", "medium", "high" };

        readonly ServerState state;
        readonly SocketHub hub;
        readonly Random random = new Random();
        readonly List<BrTable> tables = new List<BrTable>();
        readonly Dictionary<string, BrRoom> rooms = new Dictionary<string, BrRoom>();
        // Airtime left per user id, in seconds (one per tick while seated).
        readonly Dictionary<string, long> airtime = new Dictionary<string, long>();
        readonly int playingTime;
        readonly int resultTime;
        readonly int dealMeInTime;
        readonly long alertTime;
        readonly string alertMessage;
        readonly string usedUpMessage;
        readonly string redeemText;

        public BrGame(ServerState state, SocketHub hub)
        {
            this.state = state;
            this.hub = hub;
            var br = state.Data["br"] ?? new JsonObject();
            playingTime = (int?)br["playingTime"] ?? 10;
            resultTime = (int?)br["resultTime"] ?? 10;
            dealMeInTime = (int?)br["dealMeInTime"] ?? 10;
            alertTime = (long?)br["alertTime"] ?? 300;
            alertMessage = (string)br["alertMessage"] ?? "";
            usedUpMessage = (string)br["usedUpMessage"] ?? "";
            redeemText = (string)br["redeemText"] ?? "";
            foreach (var pair in br["airtime"]?.AsObject() ?? new JsonObject())
            {
                airtime[pair.Key] = (long)pair.Value;
            }
            foreach (var tier in Tiers)
            {
                foreach (var t in br["tiers"]?[tier]?.AsArray() ?? new JsonArray())
                {
                    var table = new BrTable { Id = (string)t["_id"], Name = (string)t["name"], Tier = tier, Limit = t["limit"] };
                    foreach (var r in t["rooms"].AsArray())
                    {
                        var room = new BrRoom
                        {
                            Id = (string)r["_id"], Name = (string)r["name"], Slug = (string)r["slug"], GameId = (string)r["gameId"], Table = table,
                            MaxBet = (double)table.Limit["bet"]["max"], MinBalance = (double)table.Limit["player"]
                        };
                        foreach (var c in r["computers"]?.AsArray() ?? new JsonArray())
                        {
                            room.Computers.Add(new BrComputer { _id = (string)c["_id"], nickname = (string)c["nickname"], avatar = (int)c["avatar"], balance = (double)c["balance"] });
                        }
                        table.Rooms.Add(room);
                        rooms[room.Id] = room;
                    }
                    tables.Add(table);
                }
            }
        }

        public JsonNode Handle(SocketConnection conn, string eventName, JsonNode payload)
        {
            switch (eventName)
            {
                case "brp_requestRoomRankList":
                    conn.BrLobby = true;
                    return RankList(conn.User);
                case "brp_getRoomList":
                    return RoomList(conn.User, Text(payload, "_id"));
                case "brp_checkBeforeEnter":
                    return CheckBeforeEnter(conn.User, Text(payload, "_id"));
                case "brp_enterRoom":
                    return EnterRoom(conn, Text(payload, "_id"));
                case "brp_getRoomStatus":
                    return RoomStatus(conn);
                case "brp_dealMeIn":
                    return DealMeIn(conn.User, Text(payload, "room"));
                case "brp_donePlaying":
                    return DonePlaying(conn, payload is JsonObject ? (int?)payload["key"] : null);
                case "brp_skipResult":
                    return conn.Room == null ? SocketHub.Reply(1, "You are not in a room") : SocketHub.Reply(0, "");
                case "brp_getStatusExitRoom":
                    return ExitRoom(conn);
            }
            return null;
        }

        static string Text(JsonNode payload, string key)
        {
            return payload is JsonObject ? (string)payload[key] : null;
        }

        BrRoom RoomOf(User user)
        {
            return rooms.Values.FirstOrDefault(r => r.SeatOf(user) != null);
        }

        long Airtime(User user)
        {
            return airtime.TryGetValue(user._id, out var seconds) ? seconds : 0;
        }

        // brp_requestRoomRankList (and the brp_roomRankListUpdate push): the user, the tiers with their tables and player
        // counts; 803 with data.room while the user still sits in a room.
        JsonObject RankList(User user)
        {
            var seated = RoomOf(user);
            var reply = seated != null ? SocketHub.Reply(803, "You are still seated in " + seated.Name) : SocketHub.Reply(0, "");
            var ranks = new JsonObject();
            foreach (var tier in Tiers)
            {
                var list = new JsonArray();
                foreach (var table in tables.Where(t => t.Tier == tier))
                {
                    list.Add(new JsonObject
                    {
                        ["_id"] = table.Id, ["name"] = table.Name, ["players"] = table.Rooms.Sum(r => r.Seated.Count()), ["limit"] = table.Limit.DeepClone()
                    });
                }
                ranks[tier] = new JsonObject { ["players"] = tables.Where(t => t.Tier == tier).Sum(t => t.Rooms.Sum(r => r.Seated.Count())), ["list"] = list };
            }
            reply["data"] = new JsonObject
            {
                ["room"] = seated?.Id ?? "",
                ["user"] = System.Text.Json.JsonSerializer.SerializeToNode(Rest.UserJson(user)),
                ["roomRanks"] = ranks
            };
            return reply;
        }

        void PushRankList()
        {
            foreach (var conn in hub.Connections.Where(c => c.BrLobby && c.User != null))
            {
                conn.Send("brp_roomRankListUpdate", RankList(conn.User));
            }
        }

        // brp_getRoomList {_id: table}: the table's rooms that can take the user (the user's own room first).
        JsonObject RoomList(User user, string tableId)
        {
            var table = tables.FirstOrDefault(t => t.Id == tableId);
            if (table == null)
            {
                return SocketHub.Reply(1, "Table not found");
            }
            var open = table.Rooms.Where(r => r.SeatOf(user) != null).Concat(table.Rooms.Where(r => r.SeatOf(user) == null && r.Seats.Contains(null))).ToList();
            if (open.Count == 0)
            {
                return SocketHub.Reply(1, "Every room of this table is full");
            }
            var reply = SocketHub.Reply(0, "");
            reply["data"] = new JsonObject { ["rooms"] = new JsonArray(open.Select(r => (JsonNode)new JsonObject { ["_id"] = r.Id, ["gameId"] = r.GameId }).ToArray()) };
            return reply;
        }

        // The checks of brp_checkBeforeEnter and brp_enterRoom: null when the user may sit in the room.
        JsonObject Refusal(User user, BrRoom room)
        {
            if (room == null)
            {
                return SocketHub.Reply(1, "Room not found");
            }
            var seated = RoomOf(user);
            if (seated == room)
            {
                return null;
            }
            if (seated != null)
            {
                var reply = SocketHub.Reply(803, "You are still seated in " + seated.Name);
                reply["data"] = new JsonObject { ["room"] = seated.Id };
                return reply;
            }
            if (Airtime(user) <= 0)
            {
                return SocketHub.Reply(802, usedUpMessage);
            }
            if (!room.Seats.Contains(null))
            {
                return SocketHub.Reply(1, "The room is full");
            }
            return null;
        }

        JsonObject CheckBeforeEnter(User user, string roomId)
        {
            return Refusal(user, Room(roomId)) ?? SocketHub.Reply(0, "");
        }

        BrRoom Room(string id)
        {
            return id != null && rooms.TryGetValue(id, out var room) ? room : null;
        }

        // brp_enterRoom {_id}: takes a free seat (the first real user brings the room's computer players) and answers the room.
        JsonObject EnterRoom(SocketConnection conn, string roomId)
        {
            var room = Room(roomId);
            var refusal = Refusal(conn.User, room);
            if (refusal != null)
            {
                return refusal;
            }
            if (room.SeatOf(conn.User) == null)
            {
                var firstUser = !room.Seated.Any(s => s.User != null);
                Sit(room, new BrSeat { User = conn.User });
                if (firstUser)
                {
                    foreach (var computer in room.Computers.Where(c => room.Seats.Contains(null)))
                    {
                        Sit(room, new BrSeat { Computer = computer });
                    }
                }
                PushRankList();
            }
            conn.Room = room;
            var reply = SocketHub.Reply(0, "");
            reply["data"] = new JsonObject
            {
                ["room"] = new JsonObject
                {
                    ["_id"] = room.Id, ["name"] = room.Name, ["slug"] = room.Slug, ["gameId"] = room.GameId, ["rankId"] = room.Table.Id,
                    ["status"] = room.Status, ["limit"] = room.Table.Limit.DeepClone(), ["players"] = Players(room)
                }
            };
            return reply;
        }

        // Seats the player in the first free seat and tells the others in the room (brp_playerAccess IN).
        void Sit(BrRoom room, BrSeat seat)
        {
            seat.Sequence = Array.IndexOf(room.Seats, null);
            room.Seats[seat.Sequence] = seat;
            Broadcast(room, "brp_playerAccess", Access("IN", room, seat), seat.User);
        }

        // Frees the seat, tells the others (brp_playerAccess OUT); when no real user is left the computers leave too.
        void Leave(BrRoom room, BrSeat seat)
        {
            room.Seats[seat.Sequence] = null;
            room.Participants.Remove(seat);
            foreach (var conn in hub.Connections.Where(c => c.User == seat.User && c.Room == room))
            {
                conn.Room = null;
            }
            Broadcast(room, "brp_playerAccess", Access("OUT", room, seat), null);
            if (!room.Seated.Any(s => s.User != null))
            {
                foreach (var computer in room.Seated.ToList())
                {
                    room.Seats[computer.Sequence] = null;
                }
                room.Status = "WAITING";
                room.Cd = 0;
                room.Participants.Clear();
                room.Summary = new JsonArray();
            }
            PushRankList();
        }

        JsonObject Access(string type, BrRoom room, BrSeat seat)
        {
            var access = SocketHub.Reply(0, "");
            access["data"] = new JsonObject { ["type"] = type, ["player"] = SeatJson(room, seat, seat.Sequence) };
            return access;
        }

        // The six seats in order; an empty seat has a null _id. The seat number is in both "sequence" fields.
        JsonArray Players(BrRoom room)
        {
            var players = new JsonArray();
            for (var i = 0; i < room.Seats.Length; i++)
            {
                players.Add(SeatJson(room, room.Seats[i], i));
            }
            return players;
        }

        JsonObject SeatJson(BrRoom room, BrSeat seat, int sequence)
        {
            if (seat == null)
            {
                return new JsonObject { ["sequence"] = sequence, ["player"] = new JsonObject { ["_id"] = null, ["sequence"] = sequence } };
            }
            var playing = room.Participants.Contains(seat);
            return new JsonObject
            {
                ["sequence"] = sequence,
                ["player"] = new JsonObject
                {
                    ["_id"] = seat.Id, ["sequence"] = sequence, ["isPlaying"] = playing, ["donePlaying"] = playing && seat.Pick >= 0,
                    ["profile"] = new JsonObject { ["nickname"] = seat.Nickname, ["avatar"] = seat.Avatar },
                    ["wallet"] = new JsonObject { ["balance"] = seat.Balance },
                    ["airtime"] = new JsonObject { ["formatTime"] = seat.User != null ? FormatTime(Airtime(seat.User)) : "" }
                }
            };
        }

        static string FormatTime(long seconds)
        {
            return TimeSpan.FromSeconds(seconds).ToString(@"hh\:mm\:ss");
        }

        // brp_getRoomStatus: status, cd, the seats, and the round's summary while OPENING or RESULTING.
        JsonObject RoomStatus(SocketConnection conn)
        {
            var room = conn.Room;
            if (room == null)
            {
                return SocketHub.Reply(1, "You are not in a room");
            }
            var reply = SocketHub.Reply(0, "");
            reply["data"] = new JsonObject
            {
                ["cd"] = room.Cd,
                ["room"] = new JsonObject { ["_id"] = room.Id, ["status"] = room.Status, ["players"] = Players(room) },
                ["summary"] = room.Status == "OPENING" || room.Status == "RESULTING" ? room.Summary.DeepClone() : new JsonArray()
            };
            return reply;
        }

        // brp_dealMeIn {room}: a user still seated there gets the seconds left to come back.
        JsonObject DealMeIn(User user, string roomId)
        {
            var room = Room(roomId);
            if (room == null || room.SeatOf(user) == null)
            {
                return SocketHub.Reply(1, "You are no longer in this room");
            }
            var reply = SocketHub.Reply(0, "");
            reply["data"] = new JsonObject { ["cd"] = dealMeInTime };
            return reply;
        }

        // brp_donePlaying {key}: the user's pick for this round; the room hears brp_playerDone.
        JsonObject DonePlaying(SocketConnection conn, int? key)
        {
            var room = conn.Room;
            var seat = room?.SeatOf(conn.User);
            if (seat == null || room.Status != "PLAYING" || !room.Participants.Contains(seat))
            {
                return SocketHub.Reply(1, "You are not playing this round");
            }
            if (room.Cd <= 0)
            {
                return SocketHub.Reply(1, "Time is up");
            }
            if (seat.Pick >= 0)
            {
                return SocketHub.Reply(1, "You have already picked");
            }
            if (key == null || key < 0 || key > 2)
            {
                return SocketHub.Reply(1, "Pick 0, 1 or 2");
            }
            seat.Pick = key.Value;
            Broadcast(room, "brp_playerDone", new JsonObject { ["player"] = SeatJson(room, seat, seat.Sequence) }, null);
            return SocketHub.Reply(0, "");
        }

        // brp_getStatusExitRoom: leaves the room, except while the user takes part in a round being played or revealed.
        JsonObject ExitRoom(SocketConnection conn)
        {
            var room = conn.Room;
            var seat = room?.SeatOf(conn.User);
            if (seat == null)
            {
                return SocketHub.Reply(1, "You are not in a room");
            }
            if (room.Participants.Contains(seat) && (room.Status == "PLAYING" || room.Status == "OPENING"))
            {
                return SocketHub.Reply(1, "You cannot leave the room during a round");
            }
            Leave(room, seat);
            return SocketHub.Reply(0, "");
        }

        // Sends to every connection that entered the room, except the connections of "except".
        void Broadcast(BrRoom room, string eventName, JsonNode data, User except)
        {
            var message = SocketConnection.Message(eventName, data);
            foreach (var conn in hub.Connections.Where(c => c.Room == room && (except == null || c.User != except)))
            {
                conn.SendText(message);
            }
        }
    }
}
