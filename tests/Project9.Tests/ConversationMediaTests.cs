/*
 * Drives two phones against one server to check media in query conversations. The member opens an
 * answered query's photo in the gallery, plays and stops its audio from a file saved under the
 * device's data directory, and plays its video straight from the server's Uploads path. The member
 * then sends a new question and attaches a photo. The admin's phone shows that question first on
 * the second tab, opens the photo, and must hold exactly one saved png whose bytes equal the file
 * that was sent.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Project9.Tests
{
    // J26: photos, audio and video in query conversations.
    public class ConversationMediaTests : IClassFixture<Post2Fixture>
    {
        readonly Post2Fixture f;
        public ConversationMediaTests(Post2Fixture f) { this.f = f; }

        [Fact]
        public void TheAnswersPhotoAudioAndVideoOpenAndAPhotoAttachedToANewQueryOpensForTheAdmin()
        {
            using (var member = f.Phone("9876500001"))
            {
                member.Do("tap imgSave");
                member.Do("tap linearlayout_query");
                Assert.Contains("text=\"Where will the new water tank be built? : MarkedItHasAnswer\"", member.Do("item listview 0"));
                member.Do("tap chat_ImageContainer");
                Assert.Contains("galleryViewPager ViewPager page=\"0/1\"", member.WaitFor("activity: GalleryActivity"));
                member.Do("back");
                member.Do("tap chat_AudioPlayIcon");
                var screen = member.WaitFor("media: play");
                // Assert.Single fails if the clip was saved under two paths or not at all, so the
                // downloaded audio must exist exactly once in this device's storage.
                var clip = Assert.Single(Directory.GetFiles(member.DataDirectory, "seed_reply.wav", SearchOption.AllDirectories));
                Assert.Contains("media: play " + clip, screen);
                // Tapping the same icon a second time must stop the same file that the first tap
                // started.
                Assert.Contains("media: stop " + clip, member.Do("tap chat_AudioPlayIcon"));
                member.Do("tap chat_ImageContainer#2");                      // the video row (#1 is the audio row's)
                // The expected URL is built from the fixture server's port, so the video must
                // stream from the server rather than from a local copy.
                Assert.Contains("VideoView VideoView video=\"http://127.0.0.1:" + f.Server.Port + "/Uploads/Question/seed_site_visit.mp4\" playing", member.WaitFor("activity: VideoBlogActivity"));
                member.Do("back");
                member.Do("back");
                member.Do("tap ivHomeHeader");
                member.Do("type edtConversationMessage Is this leak on the repair list?");
                member.Do("tap btnSendConversationMessage");
                member.WaitFor("toast: Your question has been sent.");
                member.Do("tap btnAttachPhoto");
                // Picking the photo sends it at once; the list must then show three rows.
                Assert.Contains("list_messages ListView rows=3", member.Do("pick " + f.Photo1));
                // One more second lets the upload finish before the using block quits the member's
                // phone and the admin looks for the photo.
                member.Do("wait 1");
            }
            using var admin = f.Phone("9876543210");
            admin.Do("tap imgSave");
            admin.Do("tap linearlayout_query");
            // The member's new question is expected on the second tab, as the first row.
            admin.Do("tap llTab2");
            Assert.Contains("chat_TxtMessage TextView text=\"Is this leak on the repair list?\"", admin.Do("item listview 0"));
            admin.Do("tap chat_ImageContainer");
            Assert.Contains("galleryViewPager ViewPager page=\"0/1\"", admin.WaitFor("activity: GalleryActivity"));
            // Only png files with COMMUNITY APP in their path count, and Assert.Single requires
            // exactly one, so a second saved copy would fail the test.
            var photo = Directory.GetFiles(admin.DataDirectory, "*.png", SearchOption.AllDirectories).Where(p => p.Contains("COMMUNITY APP"));
            Assert.Equal(File.ReadAllBytes(f.Photo1), File.ReadAllBytes(Assert.Single(photo)));
        }
    }
}
