// Stand-in for the game's servers: the files the client downloads (images, update, web pages, asset bundles), made from the data file.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    public static class Files
    {
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static void Map(WebApplication app, ServerState state)
        {
            var config = state.Data["config"];
            var updatePath = new Uri((string)config["updateUrl"]).AbsolutePath;

            // The app update named by the config: the package of the config's major version (asked for as "<url>?<major>").
            app.MapGet(updatePath, (HttpContext ctx) =>
            {
                var major = (int)state.Data["config"]["majorVersion"];
                var asked = ctx.Request.QueryString.Value?.TrimStart('?');
                if (!string.IsNullOrEmpty(asked) && asked != major.ToString())
                {
                    return Results.NotFound("No update package for version " + asked);
                }
                // The body is one line of text sent under the Android package archive content
                // type, so the client gets nothing it can install here, where a real update server
                // would send the app's package.
                var text = "Velvimex app update package (stand-in), major version " + major + "\n";
                return Results.Bytes(Encoding.UTF8.GetBytes(text), "application/vnd.android.package-archive", Path.GetFileName(updatePath));
            });

            // The login page (none without config.loginUrl); the client's logout opens it at the web login address.
            foreach (var url in new[] { config["loginUrl"], config["webLoginUrl"] }.Where(u => u != null))
            {
                app.MapGet(new Uri((string)url).AbsolutePath, () => Page("Log in", "<form action=\"/\" method=\"get\"><p><input name=\"username\" placeholder=\"Username\"></p>"
                    + "<p><input name=\"password\" type=\"password\" placeholder=\"Password\"></p><p><button>Log in</button></p></form>"));
            }

            // The web lobby; the client's logout link comes here with logout=true.
            app.MapGet("/", (HttpContext ctx) =>
            {
                if (ctx.Request.Query["logout"] == "true")
                {
                    return Page("Logged out", "<p>You are logged out.</p><p><a href=\"" + WebUtility.HtmlEncode((string)state.Data["config"]["loginUrl"]) + "\">Log in</a></p>");
                }
                var links = string.Concat(state.Games.Select(g => "<li><a href=\"" + WebUtility.HtmlEncode((string)g["url"]["real"]) + "\">"
                    + WebUtility.HtmlEncode((string)g["name"]["en"]) + "</a></li>"));
                return Page("Lobby", "<ul>" + links + "</ul>");
            });

            // A game's web page (url.real of the game list, and the launch URL of /game/get/dragon).
            foreach (var game in state.Games)
            {
                var g = game;
                app.MapGet(new Uri((string)g["url"]["real"]).AbsolutePath, (HttpContext ctx) =>
                    Page((string)g["name"]["en"], "<p>Game " + WebUtility.HtmlEncode((string)g["code"]) + " (" + WebUtility.HtmlEncode(ctx.Request.QueryString.Value) + ")</p>"));
            }

            // Card and banner images named in the data: plain PNGs, sized by their kind, coloured by their path.
            foreach (var url in Images(state.Data).Distinct())
            {
                var path = new Uri(url).AbsolutePath;
                // Each image is one flat colour, taken from the first three bytes of the MD5 of
                // its path, at a size chosen from words in the file name, where a real server
                // would send the actual card and banner art.
                app.MapGet(path, () => Results.Bytes(Png(path), "image/png"));
            }

            app.MapGet("/assetBundle/{**path}", (string path) =>
            {
                var text = AssetBundleFile(state, path ?? "");
                return text == null ? Results.NotFound("No asset bundle " + path) : Results.Bytes(Encoding.UTF8.GetBytes(text), "application/octet-stream");
            });

            // GameAssetsManager's lobby scene bundle: http://localhost/<Platform>/ntpp
            app.MapGet("/{platform}/ntpp", (string platform) =>
            {
                if (Platform(state, platform) == null)
                {
                    return Results.NotFound("Unknown platform " + platform);
                }
                return Results.Bytes(Encoding.UTF8.GetBytes(Bundle(state.Data["bundles"]["ntpp"], 0)), "application/octet-stream");
            });
        }

        static IResult Page(string title, string body)
        {
            var html = "<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>" + WebUtility.HtmlEncode(title) + "</title></head>"
                + "<body><h1>" + WebUtility.HtmlEncode(title) + "</h1>" + body + "</body></html>\n";
            return Results.Content(html, "text/html; charset=utf-8");
        }

        static IEnumerable<string> Images(JsonNode node)
        {
            if (node is JsonObject o)
            {
                return o.Where(p => p.Key != "br").SelectMany(p => Images(p.Value));
            }
            if (node is JsonArray a)
            {
                return a.SelectMany(Images);
            }
            if (node is JsonValue v && v.TryGetValue(out string s) && s.StartsWith("http") && s.EndsWith(".png"))
            {
                return new[] { s };
            }
            return Enumerable.Empty<string>();
        }

        // ---- asset bundles (the engine stand-in's bundle file format) ----

        static string Platform(ServerState state, string name)
        {
            return state.Data["bundles"]["platforms"].AsArray().Select(p => (string)p).FirstOrDefault(p => string.Equals(p, name, StringComparison.OrdinalIgnoreCase));
        }

        // The file under /assetBundle/: <Platform>/<Platform> main manifest, <Platform>/<bundle> main bundles,
        // <Platform>/<version>/<assetUrl> a game's manifest and <Platform>/<version>/<bundle> its bundles.
        static string AssetBundleFile(ServerState state, string path)
        {
            var parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 2 || Platform(state, parts[0]) == null)
            {
                return null;
            }
            var main = state.Data["bundles"]["main"].AsArray();
            if (parts.Length == 2)
            {
                if (string.Equals(parts[1], parts[0], StringComparison.OrdinalIgnoreCase))
                {
                    return Manifest(parts[1], main, 0);
                }
                var bundle = main.FirstOrDefault(b => (string)b["name"] == parts[1]);
                return bundle == null ? null : Bundle(bundle, 0);
            }
            if (parts.Length == 3 && int.TryParse(parts[1], out var version) && version >= 1)
            {
                foreach (var game in state.Games.Where(g => g["bundles"] != null && version <= (int)g["assetVersion"]))
                {
                    var bundles = game["bundles"].AsArray();
                    if ((string)game["assetUrl"] == parts[2])
                    {
                        return Manifest(parts[2], bundles, version);
                    }
                    var bundle = bundles.FirstOrDefault(b => (string)b["name"] == parts[2]);
                    if (bundle != null)
                    {
                        return Bundle(bundle, version);
                    }
                }
            }
            return null;
        }

        static string Manifest(string name, JsonArray bundles, int version)
        {
            var manifest = new JsonObject();
            foreach (var b in bundles)
            {
                var dependencies = new JsonArray((b["dependencies"]?.AsArray() ?? new JsonArray()).Select(d => (JsonNode)(string)d).ToArray());
                manifest[(string)b["name"]] = new JsonObject { ["hash"] = Hash(Bundle(b, version)), ["dependencies"] = dependencies };
            }
            var file = new JsonObject
            {
                ["name"] = name,
                ["isStreamedSceneAssetBundle"] = false,
                ["scenes"] = new JsonArray(),
                ["assets"] = new JsonObject { ["assetbundlemanifest"] = new JsonObject { ["type"] = "AssetBundleManifest" } },
                ["manifest"] = manifest
            };
            return file.ToJsonString(Options);
        }

        // One bundle; a game's asset bundle also holds a text asset with its version, so each version has its own hash.
        static string Bundle(JsonNode spec, int version)
        {
            var name = (string)spec["name"];
            var scenes = spec["scenes"]?.AsArray();
            var assets = spec["assets"]?.DeepClone().AsObject() ?? new JsonObject();
            if (scenes == null && version > 0)
            {
                assets["assets/" + name + "/version.txt"] = new JsonObject { ["type"] = "TextAsset", ["text"] = name + " version " + version };
            }
            var file = new JsonObject
            {
                ["name"] = name,
                ["isStreamedSceneAssetBundle"] = scenes != null,
                ["scenes"] = scenes?.DeepClone() ?? new JsonArray(),
                ["assets"] = assets
            };
            return file.ToJsonString(Options);
        }

        static string Hash(string text)
        {
            return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
        }

        // ---- PNG ----

        static byte[] Png(string path)
        {
            var name = Path.GetFileNameWithoutExtension(path);
            var (w, h) = name.Contains("banner") ? (960, 400)
                : name.Contains("landscape-large") ? (600, 400)
                : name.Contains("landscape-normal") ? (300, 200)
                : name.Contains("large") ? (400, 600)
                : name.Contains("normal") ? (200, 300)
                : (256, 256);
            var color = MD5.HashData(Encoding.UTF8.GetBytes(path));
            var raw = new byte[(w * 3 + 1) * h];
            for (var y = 0; y < h; y++)
            {
                var row = y * (w * 3 + 1);
                for (var x = 0; x < w; x++)
                {
                    raw[row + 1 + x * 3] = color[0];
                    raw[row + 2 + x * 3] = color[1];
                    raw[row + 3 + x * 3] = color[2];
                }
            }
            var idat = new MemoryStream();
            using (var z = new ZLibStream(idat, CompressionLevel.Fastest, true))
            {
                z.Write(raw, 0, raw.Length);
            }
            var ihdr = new byte[13];
            WriteInt(ihdr, 0, w);
            WriteInt(ihdr, 4, h);
            ihdr[8] = 8; // bit depth
            ihdr[9] = 2; // RGB
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", idat.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            WriteInt(head, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head);
            s.Write(data);
            var crc = new byte[4];
            WriteInt(crc, 0, (int)Crc(head.Skip(4).Concat(data)));
            s.Write(crc);
        }

        static void WriteInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static uint Crc(IEnumerable<byte> bytes)
        {
            var c = 0xFFFFFFFFu;
            foreach (var b in bytes)
            {
                c ^= b;
                for (var k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
            }
            return c ^ 0xFFFFFFFFu;
        }
    }
}
