/*
 * Exercises media cards on the home wall using simulated devices signed in to the server shared
 * through ServerFixture. An audio card's file is cached once in the device's data directory, and
 * each tap on its icon toggles play and stop. Announcement info titles hand their links to an
 * external VIEW intent, and gallery, video and blog cards open their own viewer activities. Each
 * test signs in with StartTests.SignIn and finds the tappable control inside a card with On,
 * imported statically from EngageTests.
 */
using System.IO;
using Xunit;
using static Project9.Tests.EngageTests;

namespace Project9.Tests
{
    // J11: wall media: audio announcements, galleries, videos and blog posts.
    public class MediaTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// xUnit builds one ServerFixture for the whole class, so every test here talks to the same
        /// server.
        /// </summary>
        readonly Server server;
        public MediaTests(ServerFixture f) { server = f.Server; }

        [Fact]
        public void AnAudioAnnouncementIsDownloadedOnceThenPlaysAndStopsInPlace()
        {
            using var phone = new Device(server);
            StartTests.SignIn(phone, server, "9876500003", "Sita");
            // The play icon appearing is the sign that the audio card has rendered and its file
            // has been fetched.
            var screen = phone.WaitFor("image=\"media_play\"");
            // Assert.Single shows the file was stored exactly once, and the next assert shows it
            // sits under a path containing "COMMUNITY APP".
            var file = Directory.GetFiles(phone.DataDirectory, "seed_president.wav", SearchOption.AllDirectories);
            Assert.Single(file);
            Assert.Contains("COMMUNITY APP", file[0]);
            string icon = On(screen, "Message from the district president", "videoPlayIcon");
            // Each tap on the same icon alternates the state, play then stop then play, always
            // with the cached path.
            Assert.Contains("media: play " + file[0], phone.Do("tap " + icon));
            Assert.Contains("media: stop " + file[0], phone.Do("tap " + icon));
            Assert.Contains("media: play " + file[0], phone.Do("tap " + icon));
            // The wildcard also catches a renamed second copy, so the replay must have reused the
            // first download.
            Assert.Single(Directory.GetFiles(phone.DataDirectory, "seed_president*", SearchOption.AllDirectories));
        }

        /// <summary>
        /// Runs once per InlineData row, and each run posts its own announcement with that title;
        /// the second value is the entire line the device reports for the external intent.
        /// </summary>
        [Theory]
        [InlineData("Committee's information", "external: android.intent.action.VIEW http://www.conference.example/functionalcommittees")]
        [InlineData("Technical program information", "external: android.intent.action.VIEW http://docs.google.com/viewer?url=http://www.conference.example/Documents/Technical-Programs.pdf")]
        public void AnnouncementInfoTitlesOpenTheirLinks(string title, string shown)
        {
            using var admin = new Device(server);
            StartTests.SignIn(admin, server, "9876543210", "Ravi");
            PostTests.Compose(admin, "linearlayout_announcements", "addGroup", "Gajuwaka");
            admin.Do("type titleAnnoucement " + title);
            admin.Do("tap PostAnnouncement");
            // The quoted form matches only the exact title, not a longer title that contains it.
            var wall = admin.WaitFor("text=\"" + title + "\"");
            Assert.Contains(shown, admin.Do("tap " + On(wall, title, "labelAnnouncementInfo")));
        }

        /// <summary>
        /// Every On call looks up its control in the wall dump taken at the start, so this relies
        /// on the wall layout not changing between taps.
        /// </summary>
        [Fact]
        public void GalleryVideoAndBlogCardsOpenTheirViewers()
        {
            using var phone = new Device(server);
            StartTests.SignIn(phone, server, "9876500001", "Ravi");
            var wall = phone.WaitFor("Annual meeting highlights");
            var screen = phone.Do("tap " + On(wall, "Independence Day celebrations", "blog2Image1"));
            Assert.Contains("activity: GalleryActivity \"Gallery\"", screen);
            Assert.Contains("galleryViewPager ViewPager page=\"0/2\"", screen);
            phone.Do("back");
            screen = phone.Do("tap " + On(wall, "Annual meeting highlights", "linearBlogView"));
            Assert.Contains("activity: VideoBlogActivity", screen);
            // The URL is built from server.Port so that it points at the local test server, and
            // "playing" requires the video to have started by itself.
            Assert.Contains("VideoView VideoView video=\"http://127.0.0.1:" + server.Port + "/Uploads/Videos/seed_meeting.mp4\" playing", screen);
            phone.Do("back");
            screen = phone.Do("tap " + On(wall, "How to use the community app", "linearBlogView"));
            Assert.Contains("external: android.intent.action.VIEW https://www.youtube.com/embed/S_IvkTW-QoE", screen);
            // No "back" is sent after the external intent, and the next card is still reached from
            // the same wall dump.
            screen = phone.Do("tap " + On(wall, "Beach clean-up drive this Sunday", "linearBlogView"));
            Assert.Contains("activity: BlogActivity \"Blog\"", screen);
            Assert.Contains("blogWebView WebView url=\"http://127.0.0.1:" + server.Port + "/blog/mobileblog\"", screen);
        }
    }
}
