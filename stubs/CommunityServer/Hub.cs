// Replacement of the app's back-end server: the SignalR 1.x hub "VALSAVANCommEngine" over WebSockets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BILLogger;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CommunityServer
{
    /// <summary>An error sent in the response's first slot; Class is the app's exception type name.</summary>
    public class HubError : Exception
    {
        public readonly string Class;
        public HubError(string cls, string message) : base(message) { Class = cls; }
    }

    public class Conn
    {
        public WebSocket Ws;
        public int Id;
        public string Token, AuthError;
        public bool Refused;
        public Person User;
        public DateTime Opened;
        int n;
        readonly SemaphoreSlim gate = new SemaphoreSlim(1, 1);

        /// <summary>Sends one hub invocation: {"C":..,"M":[{"H":"VALSAVANCommEngine","M":method,"A":[..]}]}.</summary>
        public Task Send(string method, params object[] args)
        {
            var inv = new JObject { ["H"] = "VALSAVANCommEngine", ["M"] = method, ["A"] = new JArray(args.Select(x => x == null ? JValue.CreateNull() : JToken.FromObject(x, Store.Json))) };
            return SendRaw(new JObject { ["C"] = "d-" + Id + "," + Interlocked.Increment(ref n), ["M"] = new JArray(inv) });
        }

        public async Task SendRaw(JObject frame)
        {
            var bytes = Encoding.UTF8.GetBytes(frame.ToString(Formatting.None));
            // websocket-sharp's Connect() fails (BeginInvoke on .NET) if a frame arrives before its OnOpen returns.
            var early = Opened.AddMilliseconds(500) - DateTime.Now;
            if (early > TimeSpan.Zero) await Task.Delay(early);
            await gate.WaitAsync();
            try { if (Ws.State == WebSocketState.Open) await Ws.SendAsync(bytes, WebSocketMessageType.Text, true, CancellationToken.None); }
            catch (Exception) { }
            finally { gate.Release(); }
        }
    }

    public static partial class Hub
    {
        public static Store Store;
        static readonly List<Conn> Conns = new List<Conn>();
        static int connNo;

        public static JObject Error(string cls, string message) => new JObject
        {
            ["ClassName"] = cls.Contains('.') ? cls : "Project9Entities.Exceptions." + cls, ["Message"] = message, ["Exception"] = message,
            ["Data"] = null, ["InnerException"] = null, ["HelpURL"] = null, ["StackTraceString"] = null, ["RemoteStackTraceString"] = null,
            ["RemoteStackIndex"] = 0, ["ExceptionMethod"] = null, ["HResult"] = -2146233088, ["Source"] = "CommunityServer", ["WatsonBuckets"] = null
        };

        public static Person PersonOfToken(string t, out string why)
        {
            why = null;
            if (string.IsNullOrEmpty(t)) { why = "Not logged in, please login."; return null; }
            if (!Store.Tokens.TryGetValue(t, out var s)) { why = "Invalid Token, please login again."; return null; }
            if (s.Expires < DateTime.Now) { Store.Tokens.Remove(t); why = "Token expired, please login again."; return null; }
            return Store.People.FirstOrDefault(p => p.Id == s.PersonId);
        }

        /// <summary>Serves one connect/reconnect socket until it closes.</summary>
        public static async Task Run(WebSocket ws, string action, IQueryCollection q)
        {
            var c = new Conn { Ws = ws, Id = Interlocked.Increment(ref connNo), Token = q["connectionToken"], Opened = DateTime.Now };
            string user = q["UserName"], pass = q["Password"], tok = q["AccessToken"];
            object[] login = null;
            lock (Store.Lock)
            {
                if (action == "connect" && !string.IsNullOrEmpty(user) && !string.IsNullOrEmpty(pass)) login = Login(c, user.Trim(), pass);
                else c.User = PersonOfToken(tok, out c.AuthError);
                if (c.User != null && q["IsAppInstalled"] == "true" && !c.User.IsAppInstalled) { c.User.IsAppInstalled = true; c.User.Seq = Store.Next(); }
            }
            lock (Conns) Conns.Add(c);
            Console.WriteLine($"{action} #{c.Id} connectionToken={c.Token} user={c.User?.MobileNumber ?? "-"}{(c.AuthError != null && login == null ? " (" + c.AuthError + ")" : "")}");
            if (login != null) await c.Send("LoggedInResponse", login);
            c.Refused = login == null && c.User == null && !string.IsNullOrEmpty(tok);
            // Nothing sends an initialization frame ("S":1) after the socket is accepted, and
            // nothing sends "{}" keep-alive frames in the receive loop; ASP.NET SignalR sends
            // both, the keep-alives at intervals derived from the KeepAliveTimeout it advertised
            // in negotiate.
            var buf = new byte[65536];
            var ms = new MemoryStream();
            try
            {
                while (ws.State == WebSocketState.Open)
                {
                    var r = await ws.ReceiveAsync(buf, CancellationToken.None);
                    if (r.MessageType == WebSocketMessageType.Close) { await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None); break; }
                    ms.Write(buf, 0, r.Count);
                    if (!r.EndOfMessage) continue;
                    var text = Encoding.UTF8.GetString(ms.GetBuffer(), 0, (int)ms.Length);
                    ms.SetLength(0);
                    if (r.MessageType == WebSocketMessageType.Text) await Handle(c, text);
                }
            }
            catch (Exception e) when (e is WebSocketException || e is OperationCanceledException || e is IOException) { }
            finally
            {
                lock (Conns) Conns.Remove(c);
                Console.WriteLine($"closed #{c.Id}");
            }
        }

        static object[] Login(Conn c, string mobile, string pass)
        {
            var p = Store.People.FirstOrDefault(x => x.MobileNumber == mobile);
            bool ok = p != null && Store.Otps.TryGetValue(mobile, out var o) && o.Expires >= DateTime.Now
                && (BILHMAC.CreateHMAC(o.Code) == WebUtility.UrlDecode(pass) || BILHMAC.CreateHMAC(o.Code) == pass);
            if (!ok)
            {
                Console.WriteLine($"login {mobile}: wrong or expired OTP");
                return new object[] { Error("InvalidUserException", "Invalid OTP, please check the code or request a new one."), null, null };
            }
            Store.Otps.Remove(mobile);
            var token = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
            Store.Tokens[token] = (p.Id, DateTime.Now + Store.TokenLife);
            c.User = p;
            Store.Award(p, "Login");
            Console.WriteLine($"login {mobile}: ok, person {p.Id}");
            return new object[] { null, token, Store.User(p) };
        }

        static async Task Handle(Conn c, string text)
        {
            JObject f;
            try
            {
                using (var rd = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None }) f = JObject.Load(rd);
            }
            catch (Exception) { Console.WriteLine($"#{c.Id} unreadable frame: {text}"); return; }
            string m = (string)f["M"] ?? "";
            var a = f["A"] as JArray ?? new JArray();
            string resp = (m.EndsWith("Async") ? m.Substring(0, m.Length - 5) : m) + "Response";
            var pushes = new List<(Guid, string, object[])>();
            object[] result;
            lock (Store.Lock)
            {
                try
                {
                    if (c.User == null) throw new HubError("TokenException", c.AuthError ?? "Invalid Token");
                    result = Call(c.User, m, a, pushes);
                }
                catch (HubError e) { result = new object[] { Error(e.Class, e.Message), null, null }; }
                catch (Exception e) when (e is JsonException || e is FormatException || e is ArgumentException || e is InvalidCastException || e is NullReferenceException)
                { result = new object[] { Error("BadRequestException", "Bad request: " + e.Message), null, null }; }
                catch (Exception e) { Console.WriteLine(e); result = new object[] { Error("System.Exception", e.Message), null, null }; }
            }
            Console.WriteLine($"#{c.Id} {c.User?.MobileNumber ?? "-"} {m} -> {(result == null ? "(no reply)" : result[0] == null ? "ok" : (string)((JObject)result[0])["ClassName"] + ": " + ((JObject)result[0])["Message"])}");
            if (result != null) await c.Send(resp, result);
            // each call on a token it refuses also pushes an AppLogout activity, which sends the app back to its login
            if (c.Refused) await c.Send("PushNotificationViaSocket", new { Id = Guid.NewGuid(), ActionType = "AppLogout", RelevantDataTitle = c.AuthError, CreatedDateTime = DateTime.Now });
            if (f["I"] is JValue iv && iv.Type != JTokenType.Null) await c.SendRaw(new JObject { ["I"] = iv.ToString() });
            foreach (var (pid, name, args) in pushes)
            {
                Conn t;
                lock (Conns) t = Conns.Where(x => x.User?.Id == pid && x.Ws.State == WebSocketState.Open).OrderBy(x => x.Opened).LastOrDefault();
                if (t != null) await t.Send(name, args);
            }
        }

        // ---------- argument helpers ----------
        static string S(JArray a, int i) => i < a.Count && a[i].Type != JTokenType.Null ? a[i].ToString() : null;
        static Guid Id(string s, string what)
        {
            if (Guid.TryParse(s, out var g)) return g;
            throw new HubError("BadRequestException", what + " is not a valid id.");
        }
        static JObject Obj(JArray a, int i) => i < a.Count ? a[i] as JObject : null;
        static Activity Visible(Person u, string id)
        {
            var g = Id(id, "Activity id");
            var act = Store.Activities.FirstOrDefault(x => x.Id == g);
            if (act == null || !Store.Sees(u, act)) throw new HubError("ActivityNotFoundException", "This item has been deleted or is not available.");
            return act;
        }
        static (List<T> Page, long Total, string Details) Paged<T>(List<T> all, string skip)
        {
            int s = int.TryParse(skip, out var k) && k > 0 ? k : 0;
            var page = all.Skip(s).Take(50).ToList();
            return (page, all.Count, page.Count == 0 ? "0" : (s + 1) + "-" + (s + page.Count));
        }
        static void Push(List<(Guid, string, object[])> pushes, IEnumerable<Person> to, Func<Person, object> payload, string method = "PushNotificationViaSocket", Activity muteCheck = null)
        {
            foreach (var p in to)
                if (muteCheck == null || muteCheck.Targets.Any(t => !Store.Mutes.Contains(p.Id + "|" + t.GroupId.ToLowerInvariant())))
                    pushes.Add((p.Id, method, new[] { payload(p) }));
        }
    }
}
