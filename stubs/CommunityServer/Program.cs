// Replacement of the app's back-end server: start-up, the SignalR 1.x endpoints, the HTTP API, files and pages.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Project9Entities.Entities;

namespace CommunityServer
{
    public static class Program
    {
        static Store store;
        static readonly Random Rng = new Random();

        public static void Main(string[] args)
        {
            int port = 5080;
            string data = Path.Combine(Path.GetTempPath(), "community-server-data");
            string seed = Path.Combine(AppContext.BaseDirectory, "seed.json");
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[++i]);
                else if (args[i] == "--data") data = Path.GetFullPath(args[++i]);
                else if (args[i] == "--seed") seed = Path.GetFullPath(args[++i]);
            }
            store = new Store(seed, data);
            Hub.Store = store;

            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(o => { o.Listen(IPAddress.Loopback, port); o.Limits.MaxRequestBodySize = null; });
            builder.Services.Configure<FormOptions>(o => o.MultipartBodyLengthLimit = long.MaxValue);
            var app = builder.Build();

            // The app writes SOCKETBASEURL + "/signalr/..." and IMAGECDNPATH + "/Images/...": collapse "//".
            app.Use(async (ctx, next) =>
            {
                var p = ctx.Request.Path.Value ?? "";
                if (p.Contains("//")) ctx.Request.Path = Regex.Replace(p, "/{2,}", "/");
                try { await next(); }
                catch (Exception e) when (!ctx.Response.HasStarted)
                {
                    Console.WriteLine(e);
                    ctx.Response.StatusCode = 500;
                    await ctx.Response.WriteAsync("Internal server error: " + e.Message);
                }
            });
            app.UseWebSockets(new WebSocketOptions { KeepAliveInterval = TimeSpan.FromSeconds(30) });
            var types = new FileExtensionContentTypeProvider();
            foreach (var (ext, t) in new[] { (".amr", "audio/amr"), (".3gp", "video/3gpp"), (".m4a", "audio/mp4"), (".aac", "audio/aac") }) types.Mappings[ext] = t;
            app.UseStaticFiles(new StaticFileOptions { FileProvider = new PhysicalFileProvider(store.DataDir), ContentTypeProvider = types, ServeUnknownFileTypes = true });
            app.UseRouting();

            app.Map("/signalr/{action}", SignalR);
            app.MapPost("/api/Account/SendOTP", (Func<HttpContext, Task<IResult>>)SendOtp);
            app.MapPost("/api/MultiMedia/SaveMultMediaFile", (Func<HttpContext, Task<IResult>>)SaveFiles);
            app.MapGet("/api/Geo/GetAllStates", (HttpContext c) => Geo(c, () =>
                store.S.States.Where(s => Eq(s.CountryCode, c.Request.Query["countryCode"])).ToList<object>()));
            app.MapGet("/api/Geo/GetAllCities", (HttpContext c) => Geo(c, () =>
                store.S.Cities.Where(s => Eq(s.CountryCode, c.Request.Query["countryCode"]) && Eq(s.StateCode, c.Request.Query["stateCode"])).Select(x => (object)new GeoCity { CityName = x.CityName, CountryCode = x.CountryCode, StateCode = x.StateCode, Location = x.Location, F5 = x.F5 }).ToList()));
            app.MapGet("/api/Geo/GetAddressFromLatLng", Address);
            app.MapGet("/api/Activity2Person/GetActivity2PersonsByActivityId/{activityId}", EngagedRows);
            app.MapGet("/MobileBadges", Badges);
            app.MapGet("/blog/mobileblog", Blog);

            app.StartAsync().Wait();
            Console.WriteLine($"listening on http://127.0.0.1:{port}/");
            app.WaitForShutdownAsync().Wait();
        }

        static bool Eq(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        static IResult Text(int code, string message) => Results.Text(message, "text/plain", Encoding.UTF8, code);
        static IResult JsonOut(object o) => Results.Text(JsonConvert.SerializeObject(o), "application/json", Encoding.UTF8);

        /// <summary>The person of the HTTP request's "Token" header, or null.</summary>
        static Person Caller(HttpContext c)
        {
            string t = c.Request.Headers["Token"];
            if (string.IsNullOrEmpty(t)) t = c.Request.Query["AccessToken"];
            lock (store.Lock) return Hub.PersonOfToken(t, out _);
        }

        // ---------- SignalR 1.x: negotiate, connect, reconnect ----------
        static async Task SignalR(HttpContext ctx, string action)
        {
            action = action.ToLowerInvariant();
            if (action == "negotiate")
            {
                var token = Guid.NewGuid().ToString("N");
                Console.WriteLine("negotiate -> " + token);
                ctx.Response.ContentType = "application/json";
                await ctx.Response.WriteAsync(JsonConvert.SerializeObject(new
                {
                    Url = "/signalr", ConnectionToken = token, ConnectionId = Guid.NewGuid().ToString(), KeepAliveTimeout = 20.0, DisconnectTimeout = 30.0,
                    ConnectionTimeout = 110.0, TryWebSockets = true, ProtocolVersion = "1.3", TransportConnectTimeout = 5.0, LongPollDelay = 0.0
                }));
                return;
            }
            if ((action != "connect" && action != "reconnect") || !ctx.WebSockets.IsWebSocketRequest) { ctx.Response.StatusCode = 400; await ctx.Response.WriteAsync("WebSocket connect or reconnect expected"); return; }
            var ws = await ctx.WebSockets.AcceptWebSocketAsync();
            // Any connectionToken is accepted here, even one that no negotiate call issued;
            // ASP.NET SignalR rejects a connect or reconnect whose connection token it did not
            // issue.
            await Hub.Run(ws, action, ctx.Request.Query);
        }

        // ---------- HTTP API ----------
        static async Task<IResult> SendOtp(HttpContext c)
        {
            JObject b = new JObject();
            try
            {
                if (c.Request.HasFormContentType) foreach (var kv in await c.Request.ReadFormAsync()) b[kv.Key] = kv.Value.ToString();
                else { var s = await new StreamReader(c.Request.Body).ReadToEndAsync(); if (s.Trim().Length > 0) b = JObject.Parse(s); }
            }
            catch (Exception) { return Text(400, "The request body is not valid JSON."); }
            string Get(string k) => b.Properties().FirstOrDefault(p => Eq(p.Name, k))?.Value.ToString() ?? c.Request.Query[k].ToString();
            string mobile = (Get("mobileNumber") ?? "").Trim(), name = Get("userName"), email = Get("emailId");
            if (mobile.Length < 10 || !mobile.All(char.IsDigit)) return Text(400, "Please enter a valid mobile number.");
            string otp;
            lock (store.Lock)
            {
                var p = store.People.FirstOrDefault(x => x.MobileNumber == mobile);
                if (p == null) p = store.AddPerson(new Person { MobileNumber = mobile, Name = string.IsNullOrWhiteSpace(name) ? mobile : name.Trim(), Email = string.IsNullOrWhiteSpace(email) ? null : email.Trim() });
                else if (string.IsNullOrEmpty(p.Email) && !string.IsNullOrWhiteSpace(email)) { p.Email = email.Trim(); p.Seq = store.Next(); }
                lock (Rng) otp = Rng.Next(1000, 10000).ToString(CultureInfo.InvariantCulture);
                store.Otps[mobile] = (otp, DateTime.Now + Store.OtpLife);
            }
            Console.WriteLine($"SMS to {mobile}: Your Registration OTP is : {otp}");
            return JsonOut(true);
        }

        static readonly Dictionary<string, string> Mime = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            [".jpg"] = "image/jpeg", [".jpeg"] = "image/jpeg", [".png"] = "image/png", [".gif"] = "image/gif", [".webp"] = "image/webp", [".bmp"] = "image/bmp",
            [".mp4"] = "video/mp4", [".3gp"] = "video/3gpp", [".mkv"] = "video/x-matroska", [".webm"] = "video/webm", [".mov"] = "video/quicktime",
            [".amr"] = "audio/amr", [".m4a"] = "audio/mp4", [".mp3"] = "audio/mpeg", [".aac"] = "audio/aac", [".wav"] = "audio/wav", [".ogg"] = "audio/ogg",
        };
        public static string MimeOf(string name) => Mime.TryGetValue(Path.GetExtension(name ?? ""), out var t) ? t : "application/octet-stream";

        static async Task<IResult> SaveFiles(HttpContext c)
        {
            var who = Caller(c);
            if (who == null) return Text(401, "Invalid or expired token, please login again.");
            if (!c.Request.HasFormContentType) return Text(400, "A multipart/form-data body with parts named file is expected.");
            var form = await c.Request.ReadFormAsync();
            var files = form.Files.Where(f => Eq(f.Name, "file")).ToList();
            if (files.Count == 0) files = form.Files.ToList();
            if (files.Count == 0) return Text(400, "No file was sent.");
            string folder = Regex.Replace(c.Request.Query["activityType"].ToString(), "[^A-Za-z0-9_-]", "");
            folder = "Uploads/" + (folder.Length == 0 ? "Files" : folder) + "/" + DateTime.Now.ToString("yyyy/MM", CultureInfo.InvariantCulture);
            var result = new List<object>();
            var now = DateTime.Now;
            foreach (var f in files)
            {
                var ext = Regex.Replace(Path.GetExtension(f.FileName ?? ""), "[^A-Za-z0-9.]", "").ToLowerInvariant();
                var rel = folder + "/" + Guid.NewGuid().ToString("N") + ext;
                var full = Path.Combine(store.DataDir, rel);
                Directory.CreateDirectory(Path.GetDirectoryName(full));
                using (var o = File.Create(full)) await f.CopyToAsync(o);
                var type = string.IsNullOrEmpty(f.ContentType) || f.ContentType == "application/octet-stream" ? MimeOf(f.FileName) : f.ContentType;
                lock (store.Lock) store.Uploads.Add(new Upload { PersonId = who.Id, Path = rel, FileName = f.FileName, ContentType = type, Size = f.Length, Time = now });
                result.Add(new { Path = rel, FileName = f.FileName, ContentType = type, Size = f.Length });
            }
            Console.WriteLine($"upload by {who.MobileNumber}: {JsonConvert.SerializeObject(result)}");
            return JsonOut(result);
        }

        static IResult Geo(HttpContext c, Func<List<object>> query)
        {
            List<object> list;
            lock (store.Lock) list = query();
            return list.Count == 0 ? Text(404, "No data found for the selected country or state.") : JsonOut(list);
        }

        static IResult Address(HttpContext c)
        {
            var parts = c.Request.Query["latlng"].ToString().Split(',', ';').Select(s => s.Trim()).ToArray();
            if (parts.Length == 4) parts = new[] { parts[0] + "." + parts[1], parts[2] + "." + parts[3] };
            if (parts.Length != 2 || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lng))
                return Text(400, "latlng must be LAT,LNG");
            SeedCity city;
            GeoState state;
            lock (store.Lock)
            {
                city = store.S.Cities.Where(x => x.Location != null).OrderBy(x => Math.Pow(x.Location[0] - lat, 2) + Math.Pow((x.Location[1] - lng) * Math.Cos(lat * Math.PI / 180), 2)).FirstOrDefault();
                state = city == null ? null : store.S.States.FirstOrDefault(s => s.StateCode == city.StateCode && s.CountryCode == city.CountryCode);
            }
            if (city == null || Math.Abs(city.Location[0] - lat) > 3 || Math.Abs(city.Location[1] - lng) > 3) return Text(404, "No address found for this location.");
            var country = city.CountryCode == "IN" ? "India" : city.CountryCode;
            return JsonOut(new { Address = city.CityName + ", " + state?.StateName + ", " + country + " " + city.Pin, City = city.CityName, State = state?.StateName, Country = country, PinCode = city.Pin });
        }

        static IResult EngagedRows(HttpContext c, string activityId)
        {
            var who = Caller(c);
            if (who == null) return Text(401, "Invalid or expired token, please login again.");
            if (!Guid.TryParse(activityId, out var id)) return Text(400, "activityId is not a valid id.");
            lock (store.Lock)
            {
                var a = store.Activities.FirstOrDefault(x => x.Id == id);
                if (a == null || !store.Sees(who, a)) return Text(404, "This item has been deleted or is not available.");
                var rows = store.Analytics.Where(x => x.ActivityId == id).ToList();
                return JsonOut(new { TotalCount = rows.Count, Data = rows });
            }
        }

        static IResult Page(string title, string body) => Results.Content("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><meta name=\"viewport\" content=\"width=device-width\"><title>"
            + WebUtility.HtmlEncode(title) + "</title></head><body><h2>" + WebUtility.HtmlEncode(title) + "</h2>" + body + "</body></html>", "text/html", Encoding.UTF8);

        static IResult Badges(HttpContext c)
        {
            var sb = new StringBuilder("<ul>");
            lock (store.Lock)
            {
                foreach (var b in store.S.Badges.OrderBy(b => b.PointsNeeded))
                {
                    var holders = store.People.Count(p => p.Points >= b.PointsNeeded);
                    sb.Append($"<li><img src=\"/{WebUtility.HtmlEncode(b.ImageUrl)}\" width=\"32\"> <b>{WebUtility.HtmlEncode(b.Name)}</b>: {WebUtility.HtmlEncode(b.Description)} ({b.PointsNeeded} points, earned by {holders})</li>");
                }
                sb.Append("</ul><h3>Points</h3><ul>");
                foreach (var m in store.S.ActionTypes) sb.Append($"<li>{WebUtility.HtmlEncode(m.CustomName ?? m.Name)}: {m.RewardPoints}</li>");
            }
            return Page("Badges", sb.Append("</ul>").ToString());
        }

        static IResult Blog(HttpContext c)
        {
            var sb = new StringBuilder();
            lock (store.Lock)
                foreach (var a in store.Activities.Where(a => a.ActionType == "BlogPost" && a.RecordState != "Delete").OrderByDescending(a => a.CreatedDateTime))
                {
                    var art = store.Articles.FirstOrDefault(x => x.ActivityId == a.Id);
                    sb.Append($"<article><h3>{WebUtility.HtmlEncode(a.RelevantDataTitle)}</h3><p><i>{WebUtility.HtmlEncode(a.CreatedByPersonName)}, {a.CreatedDateTime:dd MMM yyyy}</i></p>");
                    if (!string.IsNullOrEmpty(a.ImageURL)) sb.Append($"<img src=\"/{WebUtility.HtmlEncode(a.ImageURL)}\" style=\"max-width:100%\">");
                    sb.Append($"<p>{WebUtility.HtmlEncode(a.RelevantDataDescription)}</p><p>{WebUtility.HtmlEncode(art?.DetailedData)}</p></article><hr>");
                }
            return Page("Blog", sb.Length == 0 ? "<p>No posts yet.</p>" : sb.ToString());
        }
    }
}
