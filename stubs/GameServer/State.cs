// Stand-in for the game's servers: the in-memory state of one server, seeded from the data file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
    public class User
    {
        public string _id;
        public string token;
        public string username;
        public string nickname;
        public int avatar;
        public double balance;
        public double turnover;
        public double turnoverRequired;
        public string bonus;
        public string accountNumber;
        public string bankName;
        public List<string> favorites = new List<string>();
    }

    public class Gift
    {
        public string _id;
        public string user;
        public string name;
        public string description;
        public double amount;
    }

    // One history row: type "BET" (a game round) or "TRANSACTION" (deposit, withdraw, gift).
    public class HistoryRow
    {
        public string user;
        public string date;
        public string time;
        public string type;
        public string name;
        public string game;
        public double bet;
        public double WinLose;
        public double balance;
    }

    public class ServerState
    {
        public readonly object Lock = new object();
        public List<User> Users;
        public List<Gift> Gifts;
        public List<HistoryRow> History;
        public JsonNode Data;
        public int TickMs;
        public event Action<User, string> BalanceChanged;

        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        public ServerState(string dataFile, int tickMs)
        {
            var text = File.ReadAllText(dataFile);
            Data = JsonNode.Parse(text, null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip });
            Touch(Data);
            Users = Read<List<User>>("users") ?? new List<User>();
            Gifts = Read<List<Gift>>("gifts") ?? new List<Gift>();
            History = Read<List<HistoryRow>>("history") ?? new List<HistoryRow>();
            TickMs = tickMs;
        }

        // JsonNode fills its children on first access; doing it once here lets threads read the tree at the same time.
        static void Touch(JsonNode node)
        {
            if (node is JsonObject o)
            {
                foreach (var p in o)
                {
                    Touch(p.Value);
                }
            }
            else if (node is JsonArray a)
            {
                foreach (var n in a)
                {
                    Touch(n);
                }
            }
        }

        T Read<T>(string key)
        {
            var node = Data[key];
            return node == null ? default : node.Deserialize<T>(Options);
        }

        public User ByToken(string token)
        {
            return string.IsNullOrEmpty(token) ? null : Users.FirstOrDefault(u => u.token == token);
        }

        // Changes the wallet, then tells the listeners (the lobby socket pushes updatePlayerBalance).
        public void ChangeBalance(User u, double delta, string message)
        {
            lock (Lock)
            {
                u.balance = Math.Round(u.balance + delta, 2);
            }
            BalanceChanged?.Invoke(u, message);
        }

        // Records a history row for the user at the current time with the user's current balance; a BET row adds
        // its bet to the user's turnover (what a withdraw needs).
        public void AddHistory(User u, string type, string name, string game, double bet, double winLose)
        {
            var now = DateTime.Now;
            lock (Lock)
            {
                History.Add(new HistoryRow
                {
                    user = u._id, date = now.ToString("yyyy-MM-dd"), time = now.ToString("HH:mm:ss"), type = type,
                    name = name, game = game, bet = bet, WinLose = winLose, balance = u.balance
                });
                if (type == "BET")
                {
                    u.turnover += bet;
                }
            }
        }

        public JsonArray Games => Data["games"]?.AsArray() ?? new JsonArray();

        public JsonNode Game(string id)
        {
            return Games.FirstOrDefault(g => (string)g["_id"] == id);
        }
    }
}
