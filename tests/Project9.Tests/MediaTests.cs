using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Project9.Tests
{
    // J11: wall media: audio announcements, galleries, videos and blog posts.
    public class MediaTests : IClassFixture<ServerFixture>
    {
        readonly Server server;
        public MediaTests(ServerFixture f) { server = f.Server; }

        // "ID#k": the view with that id in the wall row that shows the text
        internal static string InRow(string screen, string id, string text)
        {
            int at = screen.IndexOf(text);
            Assert.True(at >= 0, "no row shows " + text);
            int row = Regex.Matches(screen.Substring(0, at), @"\n\s+\[\d+\]\n").Last().Index;
            return id + "#" + Regex.Matches(screen.Substring(0, row), @"\n\s+" + id + " ").Count;
        }

        [Fact]
        public void AnAudioAnnouncementIsDownloadedOnceThenPlaysAndStopsInPlace()
        {
            using var phone = new Device(server);
            StartTests.SignIn(phone, server, "9876500003", "Sita");
            var screen = phone.WaitFor("image=\"media_play\"");
            var file = Directory.GetFiles(phone.DataDirectory, "seed_president.wav", SearchOption.AllDirectories);
            Assert.Single(file);
            Assert.Contains("COMMUNITY APP", file[0]);
            string icon = InRow(screen, "videoPlayIcon", "Message from the district president");
            Assert.Contains("media: play " + file[0], phone.Do("tap " + icon));
            Assert.Contains("media: stop " + file[0], phone.Do("tap " + icon));
            Assert.Contains("media: play " + file[0], phone.Do("tap " + icon));
            Assert.Single(Directory.GetFiles(phone.DataDirectory, "seed_president*", SearchOption.AllDirectories));
        }

        [Theory]
        [InlineData("Committee's information", "external: android.intent.action.VIEW http://www.conference.example/functionalcommittees")]
        [InlineData("Technical program information", "external: android.intent.action.VIEW http://docs.google.com/viewer?url=http://www.conference.example/Documents/Technical-Programs.pdf")]
        public void AnnouncementInfoTitlesOpenTheirLinks(string title, string shown)
        {
            using var admin = new Device(server);
            StartTests.SignIn(admin, server, "9876543210", "Ravi");
            admin.Do("tap imgSave");
            admin.Do("tap linearlayout_announcements");
            admin.Do("tap addGroup");
            admin.Do("tap searchlayout");
            admin.Do("type txtSearchQuestions Gajuwaka");
            admin.Do("tap checkBoxGroupDetails");
            admin.Do("back");
            admin.Do("tap optionsButtonImage");
            admin.Do("type titleAnnoucement " + title);
            admin.Do("tap PostAnnouncement");
            var wall = admin.WaitFor("text=\"" + title + "\"");
            Assert.Contains(shown, admin.Do("tap " + InRow(wall, "labelAnnouncementInfo", "text=\"" + title + "\"")));
        }

        [Fact]
        public void GalleryVideoAndBlogCardsOpenTheirViewers()
        {
            using var phone = new Device(server);
            StartTests.SignIn(phone, server, "9876500001", "Ravi");
            var wall = phone.WaitFor("Annual meeting highlights");
            var screen = phone.Do("tap " + InRow(wall, "blog2Image1", "Independence Day celebrations"));
            Assert.Contains("activity: GalleryActivity \"Gallery\"", screen);
            Assert.Contains("galleryViewPager ViewPager page=\"0/2\"", screen);
            phone.Do("back");
            screen = phone.Do("tap " + InRow(wall, "linearBlogView", "Annual meeting highlights"));
            Assert.Contains("activity: VideoBlogActivity", screen);
            Assert.Contains("VideoView VideoView video=\"http://127.0.0.1:" + server.Port + "/Uploads/Videos/seed_meeting.mp4\" playing", screen);
            phone.Do("back");
            screen = phone.Do("tap " + InRow(wall, "linearBlogView", "How to use the community app"));
            Assert.Contains("external: android.intent.action.VIEW https://www.youtube.com/embed/S_IvkTW-QoE", screen);
            screen = phone.Do("tap " + InRow(wall, "linearBlogView", "Beach clean-up drive this Sunday"));
            Assert.Contains("activity: BlogActivity \"Blog\"", screen);
            Assert.Contains("blogWebView WebView url=\"http://127.0.0.1:" + server.Port + "/blog/mobileblog\"", screen);
        }
    }
}
