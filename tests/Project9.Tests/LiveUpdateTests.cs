/*
 * Checks what reaches a running app over its SignalR socket: a new post, a chat message with its
 * acknowledgement, a token the restarted server no longer knows, a sign-out followed by another
 * member, and a post named in a push. HubClient acts as a second connection for a user. It
 * negotiates a connection token over HTTP, opens the WebSocket with that token and the user's
 * access token, sends hub invocations, and reads frames until one invokes the wanted client
 * method. TokenOf reads a member's access token from the storage the fixture cached, so Phone must
 * have signed that mobile in first.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Project9.Tests
{
    // J33-J34: socket pushes while the app runs: a new post on the wall, a chat message, a refused token; a push message.
    public class LiveUpdateTests : IClassFixture<HomeFixture>
    {
        readonly HomeFixture f;
        public LiveUpdateTests(HomeFixture f) { this.f = f; }

        [Fact]
        public void AnAdminsNewPostArrivesOnAMembersWallWithoutAPull()
        {
            using var member = f.Phone("9876500002");                  // Hyderabad
            using var admin = f.Phone("9876543210");
            PostTests.Compose(admin, "linearlayout_announcements", "addGroup", "Hyderabad");
            admin.Do("type titleAnnoucement Metro works on the main road");
            // The toast only shows that the post was sent; delivery is checked on the member's
            // phone.
            Assert.Contains("toast: Your announcement sent successfully", admin.Do("tap PostAnnouncement"));
            // The member's phone is only waited on and never pulled, so the post must come over
            // the socket.
            Assert.Contains("labelAnnouncementInfo TextView text=\"Metro works on the main road\"", member.WaitFor("Metro works"));
        }

        [Fact]
        public void AChatMessageIsStoredOnTheReceiversPhoneWhichAcknowledgesItAndShowsTheUnreadCount()
        {
            using var receiver = f.Phone("9876500002");                // Suresh Reddy
            f.Phone("9876500001").Dispose();                           // Lakshmi signs in; her token talks below
            using var lakshmi = new HubClient(f.Server, TokenOf(f, "9876500001"));
            var id = Guid.NewGuid();
            // The message id is new on each run; the receiver is given by the person id of the
            // receiving member.
            lakshmi.Call("SendMessageAsync", new JsonObject { ["Id"] = id, ["ToPersonId"] = "3a000000-0000-0000-0000-000000000003", ["IsGroupMessage"] = false, ["Content"] = "Meeting at 5?", ["ContentTypeId"] = 1 });
            // The saved message comes back as the third argument of SendMessageResponse.
            var saved = (string)lakshmi.Receive("SendMessageResponse")[2]["Id"];
            // The acknowledgement's first argument is a list of message ids, and its second
            // argument is the delivery status.
            var ack = lakshmi.Receive("ReceiveAcknowledgement");
            Assert.Equal(saved, (string)ack[0][0]);
            Assert.Equal(2, (int)ack[1]);                              // reached the phone
            // The receiving phone stores the message and shows one unread chat.
            Assert.Contains("unreadchatmessagecount TextView text=\"1\"", receiver.WaitFor("unreadchatmessagecount TextView text="));
        }

        [Fact]
        public void ARefusedTokenSendsTheAppToLoginOnceAndItStaysThere()
        {
            // A server of its own, because this test stops it.
            using var server = new Server();
            using var phone = EngageTests.Member(server, "9876500001", "Lakshmi");
            phone.Do("tap " + EngageTests.On(phone.Screen, "Community survey", "commentsTextView"));
            phone.Do("back");
            server.Dispose();                                          // the server restarts and forgets the sign-in
            phone.Do("scroll swipe_container 0");                      // a pull while it is down
            // A new server process on the same port with an empty data directory, so the token the
            // phone holds is unknown to it.
            var restarted = Built.Start("CommunityServer", "--port " + server.Port + " --data " + Directory.CreateTempSubdirectory("server").FullName);
            try
            {
                // Blocks until the server reports that it is listening.
                while (!restarted.StandardOutput.ReadLine().StartsWith("listening on")) { }
                // Runs on a task so that an app that never settles fails the test after 60 seconds
                // instead of hanging it.
                var screens = Task.Run(() => phone.Do("scroll swipe_container 0") + phone.WaitFor("activity: LoginActivity") + phone.Do("wait 3") + phone.Do("wait 3"));
                Assert.True(screens.Wait(60000), "the app does not settle");
                // Nothing after the first login screen may show home again: the app goes to login
                // once and stays there.
                var fromLogin = screens.Result.Substring(screens.Result.IndexOf("activity: LoginActivity"));
                Assert.DoesNotContain("activity: HomeActivity", fromLogin);
                // The screens must also not show this Guid parsing message.
                Assert.DoesNotContain("Unrecognized Guid format", screens.Result);
                phone.Dispose();
                // A restart on the same storage still opens on login.
                using var again = new Device(server, phone.DataDirectory);
                Assert.Contains("activity: LoginActivity", again.Screen);
            }
            finally { restarted.Kill(true); }
            // Reading the output of the killed server: fewer than five TokenException lines show
            // that the app stopped calling with the refused token.
            Assert.True(Regex.Matches(restarted.StandardOutput.ReadToEnd(), "TokenException").Count < 5);
        }

        [Fact]
        public void AMemberWhoSignsOutLeavesNoConnectionOrHomeToTheNextMember()
        {
            using var phone = new Device(f.Server);
            StartTests.SignIn(phone, f.Server, "9876500003", "Anita");      // Guntur
            phone.Do("tap lnConnectionStatus");
            // Signing out through drawer entry 12, then signing another member in on the same
            // running device.
            Assert.Contains("activity: LoginActivity", phone.Do("item left_drawer 12"));
            StartTests.SignIn(phone, f.Server, "9876500001", "Lakshmi");    // Gajuwaka, in the same run
            phone.WaitFor("blogpostdate");
            using (var admin = f.Phone("9876543210"))
            {
                PostTests.Compose(admin, "linearlayout_announcements", "addGroup", "Guntur");
                admin.Do("type titleAnnoucement Guntur ward meeting tonight");
                Assert.Contains("toast: Your announcement sent successfully", admin.Do("tap PostAnnouncement"));
            }
            // The announcement for the first member's group must not reach the phone that is now
            // signed in as another member.
            Assert.DoesNotContain("Guntur ward meeting", phone.Do("wait 2"));
            // Back from the second member's wall must not reveal a home screen left over from the
            // first member.
            Assert.DoesNotContain("activity: HomeActivity", phone.Do("back"));
        }

        [Fact]
        public void APushNamingAPostAddsItToTheWall()
        {
            using var member = f.Phone("9876500002");                  // Hyderabad
            // the server pushes to the member's newest connection, this one: the phone gets the post by push only
            using var socket = new HubClient(f.Server, TokenOf(f, "9876500002"));
            using var admin = f.Phone("9876543210");
            PostTests.Compose(admin, "linearlayout_announcements", "addGroup", "Hyderabad");
            admin.Do("type titleAnnoucement Ward meeting on Sunday");
            admin.Do("tap PostAnnouncement");
            // The first argument of the pushed invocation is the post, which is then handed to the
            // phone as a push.
            var post = socket.Receive("PushNotificationViaSocket")[0].ToJsonString();
            // Before the push, the member's wall does not have the post.
            Assert.DoesNotContain("Ward meeting", member.Do("wait 1"));
            Assert.Contains("labelAnnouncementInfo TextView text=\"Ward meeting on Sunday\"", member.Do("push " + post + "{:PUSH:}ActivityFound"));
        }

        internal static string TokenOf(HomeFixture f, string mobile)
        {
            // Searches all subdirectories of the cached storage for the preferences file and reads
            // its AccessToken entry.
            var prefs = Directory.GetFiles(f.DataOf(mobile), "YUVA KERATALU.json", SearchOption.AllDirectories)[0];
            return (string)JsonNode.Parse(File.ReadAllText(prefs))["AccessToken"];
        }
    }

    // a second user's phone talking SignalR 1.x to the server replacement with that user's token
    sealed class HubClient : IDisposable
    {
        readonly ClientWebSocket ws = new ClientWebSocket();

        public HubClient(Server server, string accessToken)
        {
            using var http = new HttpClient();
            // Negotiation over HTTP gives the connection token that the connect URL must carry.
            var negotiate = JsonNode.Parse(http.GetStringAsync("http://127.0.0.1:" + server.Port + "/signalr/negotiate?clientProtocol=1.3").Result);
            // The access token is escaped because it goes into the query string.
            ws.ConnectAsync(new Uri("ws://127.0.0.1:" + server.Port + "/signalr/connect?transport=webSockets&connectionToken=" + negotiate["ConnectionToken"]
                + "&AccessToken=" + Uri.EscapeDataString(accessToken)), CancellationToken.None).Wait();
        }

        public void Call(string method, params JsonNode[] args)
        {
            var frame = new JsonObject { ["H"] = "VALSAVANCommEngine", ["M"] = method, ["A"] = new JsonArray(args), ["I"] = "0" };
            ws.SendAsync(Encoding.UTF8.GetBytes(frame.ToJsonString()), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
        }

        // the arguments of the next invocation of method that the server sends
        public JsonArray Receive(string method)
        {
            // A message longer than the buffer comes in several receives, which are appended until
            // EndOfMessage.
            var buffer = new byte[65536];
            // If the wanted call has not come after 20 seconds, the receive is canceled and
            // reading Result throws.
            using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(20));
            while (true)
            {
                var text = new StringBuilder();
                WebSocketReceiveResult r;
                do { r = ws.ReceiveAsync(buffer, timeout.Token).Result; text.Append(Encoding.UTF8.GetString(buffer, 0, r.Count)); } while (!r.EndOfMessage);
                // Client invocations are in the frame's M array, and only the first one is looked
                // at. Frames without one, such as an empty keep-alive, make m null and are
                // skipped.
                var m = JsonNode.Parse(text.ToString())["M"]?[0];
                if ((string)m?["M"] == method) return (JsonArray)m["A"];
            }
        }

        public void Dispose() => ws.Dispose();
    }
}
