// Stand-in for the game's servers: the REST endpoints of the lobby API (any host; replies in {status:{code,message},data}).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    public static class Rest
    {
        public const int Ok = 0;
        public const int BadRequest = 400;
        public const int Unauthorized = 401;
        public const int Refused = 403;
        public const int NotFound = 404;

        delegate IResult Handler(HttpContext ctx, User user, JsonNode body);

        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static void Map(WebApplication app, ServerState state)
        {
            // Start-up (no token: the splash sends no Authorization header).
            app.MapPost("/preload/fetch", async (HttpContext ctx) =>
            {
                var body = await ReadBody(ctx);
                if (body == null)
                {
                    return Reply(BadRequest, "The request body is not JSON.", null);
                }
                var platform = Str(body, "platform");
                var platforms = state.Data["bundles"]?["platforms"]?.AsArray().Select(p => ((string)p).ToUpperInvariant()) ?? Enumerable.Empty<string>();
                if (string.IsNullOrEmpty(platform) || !platforms.Contains(platform.ToUpperInvariant()))
                {
                    return Reply(BadRequest, "Unknown platform: " + platform, null);
                }
                var config = state.Data["config"];
                var major = (int)config["majorVersion"];
                var games = state.Games.Where(g => g["assetUrl"] != null).Select(GameData).ToList();
                var message = Int(body, "majorVersion") < major ? "Version " + major + " is out: please update." : "Up to date.";
                return Reply(Ok, message, new { majorVersion = major, url = (string)config["updateUrl"], games });
            });

            app.MapGet("/auth/fetchUrlVersion", (HttpContext ctx) =>
            {
                string device = ctx.Request.Query["device"];
                if (string.IsNullOrEmpty(device))
                {
                    return Reply(BadRequest, "The device is missing.", null);
                }
                var login = (string)state.Data["config"]["loginUrl"];
                if (string.IsNullOrEmpty(login))
                {
                    return Reply(NotFound, "No login page is set.", null);
                }
                return Reply(Ok, "Success", new { url = login + "?device=" + Uri.EscapeDataString(device) });
            });

            // Lobby: games, profile, favourites, features, promotions.
            Api(app, state, "POST", "/game/list", (ctx, user, body) =>
            {
                lock (state.Lock)
                {
                    return Reply(Ok, "Success", state.Games.Select(g => LobbyGame(g, user)).ToList());
                }
            });

            Api(app, state, "POST", "/user/profile", (ctx, user, body) =>
            {
                lock (state.Lock)
                {
                    return Reply(Ok, "Success", UserJson(user));
                }
            });

            Api(app, state, "POST", "/game/get/dragon", (ctx, user, body) =>
            {
                var code = Str(body, "gameId");
                var game = state.Games.FirstOrDefault(g => (string)g["code"] == code && (string)g["partner"] == "DRG");
                if (game == null)
                {
                    return Reply(NotFound, T(ctx, "Game not found: " + code, "ไม่พบเกม " + code), null);
                }
                var status = (string)game["status"];
                if (status != "online")
                {
                    return Reply(Refused, status == "maintenance"
                        ? T(ctx, "The game is under maintenance.", "เกมอยู่ระหว่างการปรับปรุง")
                        : T(ctx, "The game is coming soon.", "เกมจะเปิดให้บริการเร็วๆ นี้"), null);
                }
                var lang = T(ctx, "en", "th");
                var url = (string)game["url"]["real"] + "&token=" + Uri.EscapeDataString(user.token) + "&lang=" + lang;
                return Reply(Ok, "Success", new { url });
            });

            Api(app, state, "POST", "/favorite/add", (ctx, user, body) =>
            {
                var id = Str(body, "game");
                if (state.Game(id) == null)
                {
                    return Reply(NotFound, T(ctx, "Game not found: " + id, "ไม่พบเกม " + id), null);
                }
                var isFavorite = Bool(body, "isFavorite");
                lock (state.Lock)
                {
                    user.favorites.Remove(id);
                    if (isFavorite)
                    {
                        user.favorites.Add(id);
                    }
                    var favorites = state.Games.Select(g => new { game = (string)g["_id"], isFavorite = user.favorites.Contains((string)g["_id"]) }).ToList();
                    return Reply(Ok, isFavorite ? T(ctx, "Added to favourites.", "เพิ่มในรายการโปรดแล้ว") : T(ctx, "Removed from favourites.", "ลบออกจากรายการโปรดแล้ว"),
                        new { favorites = new { user = user._id, favorites } });
                }
            });

            Api(app, state, "GET", "/angpow/status", (ctx, user, body) =>
            {
                var features = state.Data["features"];
                return Reply(Ok, "Success", new { isActiveAngpow = (bool)features["isActiveAngpow"], features = features["list"] });
            });

            Api(app, state, "POST", "/auto/promotion", (ctx, user, body) =>
            {
                return Reply(Ok, "Success", state.Data["promotions"]);
            });

            // Profile: nickname and avatar.
            Api(app, state, "POST", "/user/change/nickname", (ctx, user, body) =>
            {
                var nickname = Str(body, "nickname") ?? "";
                if (!ValidNickname(nickname))
                {
                    return Reply(BadRequest, T(ctx, "A nickname has 1 to 16 characters, letters or digits only.",
                        "ชื่อเล่นต้องมี 1 ถึง 16 ตัวอักขระ ประกอบด้วยตัวอักษรหรือตัวเลขเท่านั้น"), null);
                }
                lock (state.Lock)
                {
                    user.nickname = nickname;
                }
                return Reply(Ok, T(ctx, "Your nickname is now " + nickname + ".", "เปลี่ยนชื่อเล่นเป็น " + nickname + " แล้ว"), new { nickname });
            });

            Api(app, state, "GET", "/game/avatar", (ctx, user, body) =>
            {
                return Reply(Ok, "Success", new { avatars = state.Data["avatars"] });
            });

            Api(app, state, "POST", "/game/avatar/select", (ctx, user, body) =>
            {
                var code = Int(body, "code");
                var avatar = state.Data["avatars"]?.AsArray().FirstOrDefault(a => (int)a["code"] == code);
                lock (state.Lock)
                {
                    if (avatar == null)
                    {
                        return Reply(NotFound, T(ctx, "No avatar " + code + ".", "ไม่พบรูปประจำตัว " + code), new { avatar = user.avatar });
                    }
                    if (!(bool)avatar["isSelectable"])
                    {
                        return Reply(Refused, T(ctx, "This avatar cannot be selected.", "ไม่สามารถเลือกรูปประจำตัวนี้ได้"), new { avatar = user.avatar });
                    }
                    user.avatar = code;
                    return Reply(Ok, "Success", new { avatar = user.avatar });
                }
            });

            // Gifts.
            Api(app, state, "GET", "/game/redeem/user", (ctx, user, body) =>
            {
                lock (state.Lock)
                {
                    return Reply(Ok, "Success", new { redeems = Redeems(state, user), amount = 0, balance = user.balance });
                }
            });

            Api(app, state, "PUT", "/game/redeem", (ctx, user, body) =>
            {
                var coupons = body["coupons"] as JsonArray;
                List<Gift> gifts;
                lock (state.Lock)
                {
                    if (coupons == null || coupons.Count == 0)
                    {
                        return Reply(BadRequest, T(ctx, "No coupon to redeem.", "ไม่มีคูปองให้แลก"), null);
                    }
                    var ids = coupons.Select(c => c?.GetValueKind() == JsonValueKind.String ? (string)c : null).ToList();
                    gifts = ids.Select(id => state.Gifts.FirstOrDefault(g => g._id == id && g.user == user._id)).ToList();
                    var unknown = ids.Where((id, i) => gifts[i] == null).ToList();
                    if (unknown.Count > 0 || ids.Distinct().Count() != ids.Count)
                    {
                        return Reply(NotFound, T(ctx, "Unknown coupon: " + string.Join(", ", unknown), "ไม่พบคูปอง: " + string.Join(", ", unknown)), null);
                    }
                    foreach (var g in gifts)
                    {
                        state.Gifts.Remove(g);
                    }
                }
                var amount = gifts.Sum(g => g.amount);
                state.ChangeBalance(user, amount, T(ctx, "You received a gift of " + Money(amount) + " THB.", "คุณได้รับของขวัญ " + Money(amount) + " บาท"));
                state.AddHistory(user, "TRANSACTION", "GIFT", null, 0, amount);
                lock (state.Lock)
                {
                    return Reply(Ok, T(ctx, "Redeemed " + gifts.Count + " gift(s).", "แลกของขวัญ " + gifts.Count + " รายการแล้ว"),
                        new { redeems = Redeems(state, user), amount, balance = user.balance });
                }
            });

            // Transactions and history.
            Api(app, state, "POST", "/game/transaction/logs", (ctx, user, body) =>
            {
                lock (state.Lock)
                {
                    var transactionLogs = Days(state, user).Select(d => new
                    {
                        date = d.Key,
                        turnover = Whole(d.Where(r => r.type == "BET").Sum(r => r.bet)),
                        winlose = Whole(d.Where(r => r.type == "BET").Sum(r => r.WinLose)),
                        balance = Whole(d.Last().balance)
                    }).ToList();
                    return Reply(Ok, "Success", new { transactionLogs });
                }
            });

            Api(app, state, "POST", "/game/transaction/logs/types", (ctx, user, body) =>
            {
                var date = Str(body, "date");
                var type = Str(body, "type");
                if (RefuseDateOrType(ctx, date, type) is IResult refused)
                {
                    return refused;
                }
                lock (state.Lock)
                {
                    var transactionLogs = Rows(state, user, date, type).Select(r =>
                    {
                        var game = r.game == null ? null : state.Game(r.game);
                        var amount = r.name == "WITHDRAW" ? -r.WinLose : r.WinLose;
                        return new
                        {
                            balance = Whole(r.balance),
                            type = r.type,
                            winlose = Whole(r.WinLose),
                            time = r.time,
                            name = r.type == "BET" ? "" : r.name,
                            turnover = Whole(r.bet),
                            amount = Whole(amount),
                            gameName = new { en = (string)game?["name"]?["en"] ?? "", th = (string)game?["name"]?["th"] ?? "" }
                        };
                    }).ToList();
                    return Reply(Ok, "Success", new { transactionLogs });
                }
            });

            Api(app, state, "POST", "/history/get", (ctx, user, body) =>
            {
                lock (state.Lock)
                {
                    var days = Days(state, user).Select(d => new
                    {
                        date = d.Key,
                        turnover = d.Where(r => r.type == "BET").Sum(r => r.bet),
                        WinLose = d.Where(r => r.type == "BET").Sum(r => r.WinLose),
                        balance = d.Last().balance
                    }).ToList();
                    return Reply(Ok, "Success", days);
                }
            });

            Api(app, state, "POST", "/history/date", (ctx, user, body) =>
            {
                var date = Str(body, "date");
                var type = Str(body, "type");
                if (RefuseDateOrType(ctx, date, type) is IResult refused)
                {
                    return refused;
                }
                lock (state.Lock)
                {
                    var rows = Rows(state, user, date, type).Select(r =>
                    {
                        var game = r.game == null ? null : state.Game(r.game);
                        return new
                        {
                            name = (string)game?["name"]?[T(ctx, "en", "th")] ?? r.name,
                            bet = r.bet,
                            WinLose = r.WinLose,
                            balance = r.balance,
                            timestamp = r.date + " " + r.time
                        };
                    }).ToList();
                    return Reply(Ok, "Success", rows);
                }
            });

            // Wallet: deposit and withdraw by bank transfer, bonus choice.
            Api(app, state, "POST", "/auto/preload", (ctx, user, body) =>
            {
                lock (state.Lock)
                {
                    return Reply(Ok, "Success", new { showAutoBtn = !string.IsNullOrEmpty(user.accountNumber) });
                }
            });

            Api(app, state, "POST", "/auto/profile", (ctx, user, body) =>
            {
                lock (state.Lock)
                {
                    return Reply(Ok, "Success", new { accountNumber = user.accountNumber, bankName = user.bankName, username = user.username, bonus = user.bonus });
                }
            });

            Api(app, state, "POST", "/auto/deposit/info", (ctx, user, body) =>
            {
                var bank = state.Data["houseBank"];
                return Reply(Ok, "Success", new { accountNumber = (string)bank["accountNumber"], accountName = (string)bank["accountName"], bankName = (string)bank["bankName"] });
            });

            Api(app, state, "POST", "/auto/withdraw/check", (ctx, user, body) =>
            {
                lock (state.Lock)
                {
                    var refusal = WithdrawRefusal(ctx, user);
                    return refusal != null ? Reply(Refused, refusal, null) : Reply(Ok, T(ctx, "You can withdraw " + Money(user.balance) + " THB.", "ถอนได้ " + Money(user.balance) + " บาท"), null);
                }
            });

            Api(app, state, "POST", "/auto/withdraw", (ctx, user, body) =>
            {
                double amount;
                lock (state.Lock)
                {
                    var refusal = WithdrawRefusal(ctx, user);
                    if (refusal != null)
                    {
                        return Reply(Refused, refusal, null);
                    }
                    amount = user.balance;
                }
                var message = T(ctx, "Withdrawal of " + Money(amount) + " THB to " + user.bankName + " " + user.accountNumber + " is in progress.",
                    "กำลังถอนเงิน " + Money(amount) + " บาท ไปยัง " + user.bankName + " " + user.accountNumber);
                state.ChangeBalance(user, -amount, message);
                state.AddHistory(user, "TRANSACTION", "WITHDRAW", null, 0, amount);
                return Reply(Ok, message, null);
            });

            Api(app, state, "POST", "/auto/setting/bonus", (ctx, user, body) =>
            {
                var isBonus = Bool(body, "isBonus");
                lock (state.Lock)
                {
                    if (user.balance >= 5)
                    {
                        return Reply(Refused, T(ctx, "The bonus choice can change only while the balance is under 5 THB.",
                            "เปลี่ยนการรับโบนัสได้เมื่อยอดเงินน้อยกว่า 5 บาทเท่านั้น"), null);
                    }
                    user.bonus = isBonus ? "BONUS" : "NO_BONUS";
                }
                return Reply(Ok, isBonus ? T(ctx, "You will receive the bonus.", "คุณเลือกรับโบนัสแล้ว") : T(ctx, "You will not receive the bonus.", "คุณเลือกไม่รับโบนัสแล้ว"), null);
            });
        }

        // Every lobby call: the bearer token picks the user; missing or unknown gets code 401 with a message.
        static void Api(WebApplication app, ServerState state, string method, string path, Handler handler)
        {
            app.MapMethods(path, new[] { method }, async (HttpContext ctx) =>
            {
                User user;
                string header = ctx.Request.Headers.Authorization;
                lock (state.Lock)
                {
                    user = header != null && header.StartsWith("Bearer ") ? state.ByToken(header.Substring(7).Trim()) : null;
                }
                if (user == null)
                {
                    return Reply(Unauthorized, string.IsNullOrWhiteSpace(header)
                        ? T(ctx, "Please log in: the request has no token.", "กรุณาเข้าสู่ระบบ: ไม่พบโทเคน")
                        : T(ctx, "Your session has ended: please log in again.", "เซสชันหมดอายุ กรุณาเข้าสู่ระบบอีกครั้ง"), null);
                }
                var body = await ReadBody(ctx);
                if (body == null)
                {
                    return Reply(BadRequest, T(ctx, "The request body is not JSON.", "ข้อมูลที่ส่งมาไม่ถูกต้อง"), null);
                }
                return handler(ctx, user, body);
            });
        }

        // The body as JSON: an empty body is an empty object; null when it is not a JSON object.
        static async Task<JsonNode> ReadBody(HttpContext ctx)
        {
            var text = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
            if (string.IsNullOrWhiteSpace(text))
            {
                return new JsonObject();
            }
            try
            {
                return JsonNode.Parse(text) as JsonObject;
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static IResult Reply(int code, string message, object data)
        {
            var json = JsonSerializer.Serialize(new { status = new { code, message }, data }, Options);
            return Results.Text(json, "application/json; charset=utf-8");
        }

        // Thai when the client's Accept-Language is Thai (th-TH), else English.
        static string T(HttpContext ctx, string en, string th)
        {
            return ctx.Request.Headers.AcceptLanguage.ToString().StartsWith("th", StringComparison.OrdinalIgnoreCase) ? th : en;
        }

        static string Str(JsonNode body, string key)
        {
            var v = body[key];
            return v != null && v.GetValueKind() == JsonValueKind.String ? (string)v : null;
        }

        static bool Bool(JsonNode body, string key)
        {
            var v = body[key];
            return v != null && v.GetValueKind() == JsonValueKind.True;
        }

        static int Int(JsonNode body, string key)
        {
            var v = body[key];
            return v != null && v.GetValueKind() == JsonValueKind.Number && v.AsValue().TryGetValue(out int i) ? i : -1;
        }

        static long Whole(double d)
        {
            return (long)Math.Round(d, MidpointRounding.AwayFromZero);
        }

        static string Money(double d)
        {
            return d.ToString("#,0.00", CultureInfo.InvariantCulture);
        }

        // The screen's rule: 1 to 16 letters or digits (Thai vowel and tone marks go with their letters).
        static bool ValidNickname(string s)
        {
            var info = new StringInfo(s);
            if (info.LengthInTextElements < 1 || info.LengthInTextElements > 16)
            {
                return false;
            }
            return s.All(c => char.IsLetterOrDigit(c) || CharUnicodeInfo.GetUnicodeCategory(c) == UnicodeCategory.NonSpacingMark
                || CharUnicodeInfo.GetUnicodeCategory(c) == UnicodeCategory.SpacingCombiningMark) && char.IsLetterOrDigit(s[0]);
        }

        static string WithdrawRefusal(HttpContext ctx, User user)
        {
            if (string.IsNullOrEmpty(user.accountNumber))
            {
                return T(ctx, "No bank account is registered for withdrawals.", "ยังไม่ได้ลงทะเบียนบัญชีธนาคารสำหรับถอนเงิน");
            }
            if (user.balance <= 0)
            {
                return T(ctx, "There is no balance to withdraw.", "ไม่มียอดเงินให้ถอน");
            }
            if (user.turnover < user.turnoverRequired)
            {
                var left = Money(user.turnoverRequired - user.turnover);
                return T(ctx, "The turnover is not reached yet: play " + left + " THB more to withdraw.",
                    "ยอดเทิร์นโอเวอร์ยังไม่ถึง ต้องเล่นอีก " + left + " บาท จึงจะถอนได้");
            }
            return null;
        }

        // The history rows of a day need its date and a type, BET or TRANSACTION.
        static IResult RefuseDateOrType(HttpContext ctx, string date, string type)
        {
            return !string.IsNullOrEmpty(date) && (type == "BET" || type == "TRANSACTION") ? null
                : Reply(BadRequest, T(ctx, "A date and a type (BET or TRANSACTION) are needed.", "ต้องระบุวันที่และประเภท (BET หรือ TRANSACTION)"), null);
        }

        public static object UserJson(User u)
        {
            return new { _id = u._id, username = u.username, profile = new { nickname = u.nickname, avatar = u.avatar }, wallet = new { balance = u.balance } };
        }

        // A game as the lobby's list shows it (PreloadDataResponse), with this user's favourite flag.
        static object LobbyGame(JsonNode g, User user)
        {
            var id = (string)g["_id"];
            return new
            {
                _id = id,
                code = (string)g["code"],
                name = g["name"],
                type = (string)g["type"],
                kind = (string)g["kind"],
                partner = (string)g["partner"],
                orientation = (string)g["orientation"],
                players = (int?)g["players"] ?? 0,
                isFavorite = user.favorites.Contains(id),
                image = g["image"],
                landscapeImage = g["landscapeImage"],
                url = g["url"],
                size = g["size"]
            };
        }

        // A downloadable game as the splash stores it (GameData).
        static object GameData(JsonNode g)
        {
            var status = (string)g["status"];
            return new
            {
                _id = (string)g["_id"],
                assetUrl = (string)g["assetUrl"],
                assetVersion = (int)g["assetVersion"],
                isDefault = (bool?)g["isDefault"] ?? false,
                IsOnline = status == "online",
                IsOnMaintenance = status == "maintenance",
                IsComingSoon = status == "comingSoon"
            };
        }

        static List<object> Redeems(ServerState state, User user)
        {
            return state.Gifts.Where(g => g.user == user._id)
                .Select(g => (object)new { _id = g._id, gift = new { name = g.name, description = g.description, amount = g.amount } }).ToList();
        }

        // The user's history rows grouped by day, newest day first, rows in time order.
        static IEnumerable<IGrouping<string, HistoryRow>> Days(ServerState state, User user)
        {
            return state.History.Where(r => r.user == user._id).OrderBy(r => r.date + " " + r.time)
                .GroupBy(r => r.date).OrderByDescending(d => d.Key);
        }

        static IEnumerable<HistoryRow> Rows(ServerState state, User user, string date, string type)
        {
            return state.History.Where(r => r.user == user._id && r.date == date && r.type == type).OrderBy(r => r.time);
        }
    }
}
