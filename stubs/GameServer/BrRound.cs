// Stand-in for the game's servers: the "Br" round driver, one step per room each tick (ServerState.TickMs).
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    // WAITING until two players can play; STARTING: brp_beforeStart cd 6..0; PLAYING: brp_gameStarting, then
    // brp_countdownToStart cd playingTime..0; OPENING: brp_countdownTimesUp with the summary, then a pause for the reveal;
    // RESULTING: brp_resultTimer cd resultTime..0 with the summary; then WAITING, which starts the next round at once.
    public partial class BrGame
    {
        public async Task Run(CancellationToken stop)
        {
            using var timer = new PeriodicTimer(TimeSpan.FromMilliseconds(state.TickMs));
            try
            {
                while (await timer.WaitForNextTickAsync(stop))
                {
                    lock (state.Lock)
                    {
                        Tick();
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        void Tick()
        {
            foreach (var room in rooms.Values)
            {
                foreach (var seat in room.Seated.Where(s => s.User != null))
                {
                    UseAirtime(room, seat.User);
                }
                Step(room);
            }
        }

        // One second of the seated user's airtime; brp_airtimeUpdate carries the alert text once it is under the alert time.
        void UseAirtime(BrRoom room, User user)
        {
            var left = Math.Max(0, Airtime(user) - 1);
            airtime[user._id] = left;
            var update = SocketHub.Reply(0, left < alertTime ? alertMessage : "");
            update["data"] = new JsonObject { ["formatTime"] = FormatTime(left), ["expireTime"] = left, ["alertTime"] = alertTime, ["redeemText"] = redeemText };
            foreach (var conn in hub.Connections.Where(c => c.User == user && c.Room == room))
            {
                conn.Send("brp_airtimeUpdate", update);
            }
        }

        void Step(BrRoom room)
        {
            switch (room.Status)
            {
                case "WAITING":
                    if (Able(room) >= 2)
                    {
                        room.Status = "STARTING";
                        room.Cd = 6;
                        Broadcast(room, "brp_beforeStart", Cooldown(room.Cd), null);
                    }
                    break;
                case "STARTING":
                    if (Able(room) < 2)
                    {
                        room.Status = "WAITING";
                    }
                    else if (room.Cd > 0)
                    {
                        room.Cd--;
                        Broadcast(room, "brp_beforeStart", Cooldown(room.Cd), null);
                    }
                    else
                    {
                        StartRound(room);
                    }
                    break;
                case "PLAYING":
                    if (room.Cd == 0)
                    {
                        Reveal(room);
                        break;
                    }
                    room.Cd--;
                    foreach (var seat in room.Participants.Where(s => s.Computer != null && s.Pick < 0 && s.PickAt == room.Cd))
                    {
                        seat.Pick = random.Next(3);
                        Broadcast(room, "brp_playerDone", new JsonObject { ["player"] = SeatJson(room, seat, seat.Sequence) }, null);
                    }
                    var countdown = Cooldown(room.Cd);
                    countdown["data"]["playingTime"] = playingTime;
                    Broadcast(room, "brp_countdownToStart", countdown, null);
                    if (room.Cd == 0)
                    {
                        ClosePicks(room);
                    }
                    break;
                case "OPENING":
                    room.Cd--;
                    if (room.Cd <= 0)
                    {
                        room.Status = "RESULTING";
                        room.Cd = resultTime;
                        Broadcast(room, "brp_resultTimer", ResultTimer(room), null);
                    }
                    break;
                case "RESULTING":
                    if (room.Cd > 0)
                    {
                        room.Cd--;
                        Broadcast(room, "brp_resultTimer", ResultTimer(room), null);
                    }
                    else
                    {
                        EndRound(room);
                        Step(room);
                    }
                    break;
            }
        }

        // Seated players who can take part: their balance reaches the table's minimum (limit.player).
        int Able(BrRoom room)
        {
            return room.Seated.Count(s => s.Balance >= room.MinBalance);
        }

        void StartRound(BrRoom room)
        {
            room.Participants = room.Seated.Where(s => s.Balance >= room.MinBalance).ToList();
            foreach (var seat in room.Participants)
            {
                seat.Pick = -1;
                seat.PickAt = random.Next(1, Math.Max(2, playingTime));
            }
            room.Status = "PLAYING";
            room.Cd = playingTime;
            var starting = SocketHub.Reply(0, "");
            starting["data"] = new JsonObject { ["start"] = new JsonArray(room.Participants.Select(s => (JsonNode)SeatJson(room, s, s.Sequence)).ToArray()) };
            Broadcast(room, "brp_gameStarting", starting, null);
            var countdown = Cooldown(room.Cd);
            countdown["data"]["playingTime"] = playingTime;
            Broadcast(room, "brp_countdownToStart", countdown, null);
        }

        // cd 0: whoever has not picked sits the round out and counts one more idle round.
        void ClosePicks(BrRoom room)
        {
            foreach (var seat in room.Participants)
            {
                if (seat.Pick < 0)
                {
                    seat.Idle++;
                }
                else
                {
                    seat.Idle = 0;
                }
            }
            room.Participants.RemoveAll(s => s.Pick < 0);
        }

        // Scores every participant against every other one in seat order (pick k beats pick (k+1) mod 3), changes wallets
        // by the sum times the table's maximum bet, and sends brp_countdownTimesUp with the summary of the seated players.
        void Reveal(BrRoom room)
        {
            room.Summary = new JsonArray();
            foreach (var seat in room.Seated)
            {
                var playing = room.Participants.Contains(seat);
                var scores = playing ? room.Participants.Where(o => o != seat).Select(o => Score(seat.Pick, o.Pick)).ToArray() : new int[0];
                var gain = scores.Sum() * room.MaxBet;
                if (playing && seat.User != null)
                {
                    if (gain != 0)
                    {
                        state.ChangeBalance(seat.User, gain, "Br " + room.Name + ": " + (gain > 0 ? "+" : "") + gain);
                    }
                    state.AddHistory(seat.User, "BET", "BR", room.GameId, room.MaxBet * scores.Length, gain);
                }
                else if (playing)
                {
                    seat.Computer.balance += gain;
                }
                room.Summary.Add(new JsonObject
                {
                    ["_id"] = seat.Id, ["sequence"] = seat.Sequence, ["isPlaying"] = playing, ["betSelect"] = playing ? seat.Pick : 0,
                    ["gain"] = gain, ["winLoseScore"] = new JsonArray(scores.Select(s => (JsonNode)s).ToArray()),
                    ["wallet"] = new JsonObject { ["balance"] = seat.Balance },
                    ["profile"] = new JsonObject { ["nickname"] = seat.Nickname, ["avatar"] = seat.Avatar }
                });
            }
            room.Status = "OPENING";
            // The client reveals 0.5 s, then 1.1 s per opponent; the first brp_resultTimer hides the reveal.
            room.Cd = (int)Math.Ceiling(0.5 + 1.1 * (room.Participants.Count - 1)) + 1;
            var result = SocketHub.Reply(0, "");
            result["data"] = new JsonObject { ["summary"] = room.Summary.DeepClone() };
            Broadcast(room, "brp_countdownTimesUp", result, null);
        }

        static int Score(int pick, int other)
        {
            return (pick + 1) % 3 == other ? 1 : (other + 1) % 3 == pick ? -1 : 0;
        }

        // After the last brp_resultTimer: users who have not picked in three rounds in a row are kicked (brp_kickPlayer).
        void EndRound(BrRoom room)
        {
            foreach (var seat in room.Seated.Where(s => s.User != null && s.Idle >= 3).ToList())
            {
                foreach (var conn in hub.Connections.Where(c => c.User == seat.User && c.Room == room))
                {
                    conn.Send("brp_kickPlayer", SocketHub.Reply(1, "You were removed from the room: no pick in three rounds in a row"));
                }
                Leave(room, seat);
            }
            room.Status = "WAITING";
            room.Cd = 0;
            room.Participants.Clear();
            room.Summary = new JsonArray();
        }

        JsonObject ResultTimer(BrRoom room)
        {
            var timer = Cooldown(room.Cd);
            timer["data"]["summary"] = room.Summary.DeepClone();
            return timer;
        }

        static JsonObject Cooldown(int cd)
        {
            var cooldown = SocketHub.Reply(0, "");
            cooldown["data"] = new JsonObject { ["cd"] = cd };
            return cooldown;
        }
    }
}
