/*
 * Drives an admin device through the "+" compose flow to post text, audio and video announcements,
 * a survey and an event. It then checks the result on the admin's wall and, for text posts and
 * events, on members' devices. Compose is the shared entry point that other test classes also
 * call: it opens a dialog row, picks one group by search through a footer control, and confirms
 * that group's name is shown. AdminFixture supplies the server, a data directory and Phone(),
 * which returns devices for the admin or, given a mobile number, for that member. Everything
 * posted stays on the fixture's server for later tests.
 */
using System;
using System.IO;
using Xunit;

namespace Project9.Tests
{
    // J12-J14: an admin posts an announcement (text, audio), a survey and an event to the groups picked.
    public class PostTests : IClassFixture<AdminFixture>
    {
        /// <summary>
        /// Shared by every test in the class, so groups, posts and events created in one test are
        /// visible to the others.
        /// </summary>
        readonly AdminFixture f;
        public PostTests(AdminFixture f) { this.f = f; }

        // the "+" dialog's row, then the group found by the search (a leaf) through the footer
        internal static void Compose(Device phone, string row, string groupFooter, string group)
        {
            // The row argument picks the kind of post, and groupFooter differs per compose screen
            // (addGroup, textViewSelectGroup, txtAdd#1).
            phone.Do("tap imgSave");
            phone.Do("tap " + row);
            phone.Do("tap " + groupFooter);
            // Searching narrows the group list so that checkBoxGroupDetails hits the matching
            // group, which must be a leaf as the comment above notes.
            phone.Do("tap searchlayout");
            phone.Do("type txtSearchQuestions " + group);
            phone.Do("tap checkBoxGroupDetails");
            // "back" closes the picker. The options button then reveals the chosen group, proving
            // exactly that group was taken before the caller fills the form.
            phone.Do("back");
            Assert.Contains("tvGroupName TextView text=\"" + group + "\"", phone.Do("tap optionsButtonImage"));
        }

        [Fact]
        public void TextAnnouncementReachesTheMembersOfItsGroupAndNoOneElse()
        {
            using (var admin = f.Phone())
            {
                Compose(admin, "linearlayout_announcements", "addGroup", "Gajuwaka");
                admin.Do("type titleAnnoucement Water tanker at the school at 6 PM");
                // Do returns the screen after the tap, so a successful post lands straight on
                // HomeActivity with the new card.
                var wall = admin.Do("tap PostAnnouncement");
                Assert.Contains("activity: HomeActivity", wall);
                Assert.Contains("labelAnnouncementInfo TextView text=\"Water tanker at the school at 6 PM\"", wall);
            }
            using (var member = new Device(f.Server))
            {
                // A member of the target group must receive the post, while the next block's
                // member from another group must not.
                StartTests.SignIn(member, f.Server, "9876500001", "Lakshmi");       // Gajuwaka
                Assert.Contains("Water tanker at the school at 6 PM", member.WaitFor("Water tanker"));
            }
            using (var other = new Device(f.Server))
            {
                StartTests.SignIn(other, f.Server, "9876500002", "Suresh");         // Hyderabad
                // Waiting for a seeded post first makes sure the wall has loaded; otherwise
                // DoesNotContain could pass on a wall that is still empty.
                var wall = other.WaitFor("How to use the community app");
                Assert.Contains("How to use the community app", wall);
                Assert.DoesNotContain("Water tanker", wall);
            }
        }

        [Fact]
        public void AudioAnnouncementIsRecordedUploadedAndPosted()
        {
            using var admin = f.Phone();
            Compose(admin, "linearlayout_announcements", "addGroup", "Guntur");
            admin.Do("tap imgAudio");
            admin.Do("type titleAudioAnnoucement Voice note from the district");
            admin.Do("tap PostAnnouncement");
            // Posting before any recording is refused with a toast, so the form stays open for the
            // steps below.
            Assert.Contains("toast: please record/stop audio", admin.WaitFor("record/stop", 5));
            admin.Do("tap MRecordVoiceMessage");
            // The first list item starts recording, and the label reports it at once.
            Assert.Contains("mesageVoiceRec TextView text=\"Recording Announcement...\"", admin.Do("item list 0"));
            // Gives the recorder about a second of audio before it is stopped.
            admin.Do("wait 1");
            Assert.Contains("mesageVoiceRec TextView text=\"Recorded\"", admin.Do("tap CompletedRecordingLL"));
            // The same post button now succeeds because a finished recording exists.
            admin.Do("tap PostAnnouncement");
            var wall = admin.WaitFor("Voice note from the district");
            Assert.Contains("activity: HomeActivity", wall);
            Assert.Contains("labelAnnouncementInfo TextView text=\"Voice note from the district\"", wall);
        }

        [Fact]
        public void VideoAnnouncementFromTheLibraryNeedsACoverImageAndIsPosted()
        {
            // The Movies folder under the fixture's data directory is what the video library
            // lists, hence the single grid row asserted below.
            var movies = Directory.CreateDirectory(Path.Combine(f.Data, "sdcard", "Movies")).FullName;
            // A short fixed byte sequence under an .mp4 name is enough for the library to list one
            // entry.
            File.WriteAllBytes(Path.Combine(movies, "drive.mp4"), new byte[] { 0, 0, 0, 24, 102, 116, 121, 112, 109, 112, 52, 50 });
            var cover = Path.Combine(f.Data, "cover.png");
            // This image file is what the gallery pick below returns as the cover.
            File.WriteAllBytes(cover, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC"));
            using var admin = f.Phone();
            Compose(admin, "linearlayout_announcements", "addGroup", "Guntur");
            admin.Do("tap PlayImgOrVideo");
            admin.Do("type titleVideoAnnoucement Cleanup drive video");
            admin.Do("tap playVideo");
            admin.Do("item list 1");                                                // Video Library
            Assert.Contains("grid_view_image_text GridView rows=1", admin.Screen);
            admin.Do("item grid_view_image_text 0");
            admin.Do("tap imgShare");
            // Choosing a video is not enough: posting is refused until a cover image is picked.
            Assert.Contains("toast: Please select image for video", admin.Do("tap PostAnnouncement"));
            admin.Do("tap selctImageForVideo");
            admin.Do("tap button2");                                                // Gallery
            // "pick" answers the open picker with the given file path.
            admin.Do("pick " + cover);
            admin.Do("tap PostAnnouncement");
            var wall = admin.WaitFor("Cleanup drive video");
            Assert.Contains("activity: HomeActivity", wall);
            Assert.Contains("Cleanup drive video", wall);
        }

        [Fact]
        public void EachComposeScreenChecksItsFieldsAndASurveyWithTwoOptionsIsCreated()
        {
            using var admin = f.Phone();
            // Both compose screens are first tried with no group, and each must refuse with its
            // own wording; "back" closes each form before the next one opens.
            admin.Do("tap imgSave");
            admin.Do("tap linearlayout_announcements");
            admin.Do("type titleAnnoucement No group yet");
            Assert.Contains("toast: Please select group", admin.Do("tap PostAnnouncement"));
            admin.Do("back");
            admin.Do("tap imgSave");
            admin.Do("tap linearlayout_schedule");
            admin.Do("type txtTitle No group yet");
            Assert.Contains("toast: Please select group to send", admin.Do("tap imgOption"));
            admin.Do("back");

            // The "#1" suffix addresses another control with the same id, as with the option rows
            // below.
            Compose(admin, "linearlayout_survey", "txtAdd#1", "Gajuwaka");
            admin.Do("type txtDescription Parks survey");
            admin.Do("tap txtAdd");
            admin.Do("type tblSureryQuestions Which park needs benches?");
            admin.Do("tap tvAddOption");
            admin.Do("type tblSureryOptionsTitle North park");
            // With a single option, both adding a next question and saving are refused, each with
            // its own message.
            Assert.Contains("toast: Please enter atleast 2 options to add next question", admin.Do("tap txtAdd"));
            Assert.Contains("toast: Please enter at least 2 options for survey question : Which park needs benches?", admin.Do("tap imgFilter"));
            admin.Do("tap tvAddOption");
            admin.Do("type tblSureryOptionsTitle#1 North park");
            // A duplicate option text is caught when another option is requested, and the test
            // then overwrites the second field with a distinct value.
            Assert.Contains("toast: Please provide unique option", admin.Do("tap tvAddOption"));
            admin.Do("type tblSureryOptionsTitle#1 South park");
            // After saving, the wall lists the question with the "Q)." prefix and the options as
            // checkboxes.
            var wall = admin.Do("tap imgFilter");
            Assert.Contains("toast: Survey created Successfully.", wall);
            Assert.Contains("txt_option_names TextView text=\"Q).Which park needs benches?\"", wall);
            Assert.Contains("multiplechk CheckBox text=\"South park\"", wall);
        }

        [Fact]
        public void AnEventEditedByItsOwnerShowsTheNewTitleAndKeepsItsAnswers()
        {
            using var admin = f.Phone();
            Compose(admin, "linearlayout_schedule", "textViewSelectGroup", "Gajuwaka");
            admin.Do("type txtTitle Ward cleanup");
            admin.Do("tap switchAnonymous");                                 // members answer Accept / Tentative / Decline
            admin.Do("type txtDescription Bring gloves");
            // Location is checked before the dates, so this toast comes while the dates are still
            // empty.
            Assert.Contains("toast: Please enter location", admin.Do("tap imgOption"));
            admin.Do("type txtLocation School ground");
            // Both pickers are set to the same day, and button1 confirms each dialog.
            foreach (var picker in new[] { "layoutFromDate", "layoutToDate" })
            {
                admin.Do("tap " + picker);
                admin.Do("type datePicker 2017-01-30");
                admin.Do("tap button1");
            }
            Assert.Contains("toast: Schedule created Successfully.", admin.Do("tap imgOption"));
            admin.Do("tap third_home_tab_button_layout");
            // The schedule filter picks a starting day a little before the event, so the list's
            // rows run from there.
            admin.Do("tap ll_SchedulewallFilter");
            admin.Do("type datePicker 2017-01-28");
            admin.Do("tap button1");
            var edit = admin.Do("tap linear_ChecklistContainer#2");           // Monday, January 30
            // Tapped by its owner, the event opens in the editor titled "Update Event", refilled
            // with the stored fields.
            Assert.Contains("activity: AddNewScheduleActivity \"Update Event\"", edit);
            Assert.Contains("txtLocation EditText text=\"School ground\"", edit);
            admin.Do("type txtTitle Ward cleanup and tree planting");
            var wall = admin.Do("tap imgOption");
            Assert.Contains("toast: Schedule updated Successfully.", wall);
            Assert.Contains("carrypuropose TextView text=\"Ward cleanup and tree planting\"", wall);
            // The exact quoted old title would not match the new one, so this proves the event was
            // replaced rather than duplicated.
            Assert.DoesNotContain("carrypuropose TextView text=\"Ward cleanup\"", wall);
            using var lakshmi = f.Phone("9876500001");                       // Gajuwaka
            // A Gajuwaka member answers on the edited card, and the thank-you toast shows answers
            // are still accepted after the edit.
            lakshmi.Do("tap " + EngageTests.On(lakshmi.WaitFor("Ward cleanup and tree planting"), "Ward cleanup and tree planting", "linearLayout2"));
            Assert.Contains("toast: Thank you for voting.", lakshmi.WaitFor("Thank you for voting."));
        }
    }
}
