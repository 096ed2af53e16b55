/*
 * Covers the Schedule and Profile tabs on members' devices against the class's shared server. An
 * event is found by date filter and search, and it opens details for a member but the editor for
 * its owner. Profile name and photo edits reach the server, survive a restart from the same data
 * directory, and show on another member's device. Address fields are filled from a GPS fix, the
 * city picker needs a state first, and the profile is checked for empty name or email. Home pager
 * pages are chosen by index: 1 for the schedule, 2 for the profile.
 */
using System.IO;
using System.Net.Http;
using Xunit;

namespace Project9.Tests
{
    // J22-J23: the Schedule tab and its event details, the Profile tab: view, edit, photo, checks.
    public class ScheduleProfileTests : IClassFixture<ServerFixture>
    {
        readonly Server server;
        public ScheduleProfileTests(ServerFixture f) { server = f.Server; }

        // the seed's "Health camp" (5 Feb 2017, by 9876543210 for Guntur) is the only event from the picked 30 January 2017
        [Theory]
        [InlineData("9876500003", "activity: ScheduleDetailsActivity \"Schedule\"")]
        [InlineData("9876543210", "activity: AddNewScheduleActivity")]
        public void AnEventFoundOnTheScheduleListOpensItsDetailsOrItsOwnersEditor(string mobile, string opened)
        {
            using var phone = new Device(server);
            StartTests.SignIn(phone, server, mobile, "Member");
            phone.Do("item HomeViewPagerContainerLayout_Viewpager 1");
            phone.Do("tap ll_SchedulewallFilter");
            phone.Do("type datePicker 2017-01-30");
            var days = phone.Do("tap button1");
            // Pins the exact row count and the absence of an earlier day, so the list starts at
            // the picked date rather than before it.
            Assert.Contains("listview_schedule ListView rows=63", days);
            Assert.DoesNotContain("JANUARY 28", days);
            Assert.Contains("SUNDAY, FEBRUARY 05", days);
            // Typing into the search view filters the same list down to the matching rows.
            var found = phone.Do("type searchView camp");
            Assert.Contains("listview_schedule ListView rows=2", found);
            Assert.Contains("textView_EventName_ScheduleItems TextView text=\"Health Camp\"", found);
            var details = phone.Do("tap linear_ChecklistContainer#0");
            Assert.Contains(opened, details);
            // Only the member case checks details; the owner case ends once the editor has opened.
            if (opened.Contains("Details"))
            {
                Assert.Contains("carrypuropose TextView text=\"Health camp\"", details);
                Assert.Contains("dateinfo TextView text=\"Sunday 10:00 AM - 01:00 PM\"", details);
                Assert.Contains("venue TextView text=\"Primary School, Guntur\"", details);
                Assert.Contains("authorname TextView text=\"Ravi Kumar\"", details);
                phone.Do("back");
                // A search with no match shows a single "No Matches Found" row, and searching
                // again restores the event, so search filters the list rather than dropping rows.
                Assert.Contains("textView_EventName_ScheduleItems TextView text=\"No Matches Found\"", phone.Do("type searchView xyz"));
                Assert.Contains("textView_EventName_ScheduleItems TextView text=\"Health Camp\"", phone.Do("type searchView camp"));
            }
        }

        [Fact]
        public void ProfileNameAndPhotoEditReachesTheServerSurvivesARestartAndOthersSeeIt()
        {
            var photo = Path.Combine(Directory.CreateTempSubdirectory("photo").FullName, "me.jpg");
            // A few fixed bytes under a .jpg name stand in for the picked photo.
            File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3, 4 });
            string data;
            using (var phone = new Device(server))
            {
                StartTests.SignIn(phone, server, "9876500002", "Suresh");
                Assert.Contains("txt_personName EditText text=\"Suresh Reddy\"", phone.Do("item HomeViewPagerContainerLayout_Viewpager 2"));
                phone.Do("type txt_personName Suresh Kumar Reddy");
                phone.Do("tap profileImage");
                phone.Do("tap button2");
                phone.Do("pick " + photo);
                phone.Do("pick " + photo);
                // The edit control saves name and photo together, and the success toast is awaited
                // because the save goes to the server.
                phone.Do("tap edit");
                Assert.Contains("toast: Succesfully updated.", phone.WaitFor("Succesfully updated."));
                // The data directory is kept so that a second Device can start from the same saved
                // state.
                data = phone.DataDirectory;
            }
            // The image URL uses the same person id opened below; a non-empty body shows the
            // upload reached the server. .Result blocks until the download finishes.
            using (var http = new HttpClient())
                Assert.NotEmpty(http.GetByteArrayAsync("http://127.0.0.1:" + server.Port + "/Images/ProfileImages/3a000000-0000-0000-0000-000000000003_BigImage.jpg").Result);
            // Passing the old data directory acts as a restart, so the help slider appears and
            // imgSkip passes it.
            using (var again = new Device(server, data))
            {
                again.Do("tap imgSkip");
                var profile = again.Do("item HomeViewPagerContainerLayout_Viewpager 2");
                Assert.Contains("txt_personName EditText text=\"Suresh Kumar Reddy\"", profile);
                Assert.Contains("txt_mobilenumber TextView text=\"9876500002\"", profile);
            }
            // another member opens his profile screen, which asks the server for the person
            using (var other = new Device(server))
            {
                StartTests.SignIn(other, server, "9876500001", "Lakshmi");
                // Starts the profile screen directly with that person id, so the new name must
                // come from the server rather than local data.
                other.Do("start ProfileActivity PersonId=3a000000-0000-0000-0000-000000000003");
                Assert.Contains("username_value EditText text=\"Suresh Kumar Reddy\"", other.WaitFor("Suresh Kumar Reddy"));
            }
        }

        [Fact]
        public void AddressComesFromTheLocationAndTheCityPickerNeedsAStateFirst()
        {
            using var phone = new Device(server);
            // The GPS fix is set before sign-in so that a location is available when the address
            // editor opens.
            phone.Do("gps 17.6868 83.2185");
            StartTests.SignIn(phone, server, "9876500003", "Anita");
            phone.Do("item HomeViewPagerContainerLayout_Viewpager 2");
            phone.Do("tap txtEditAddress");
            Assert.Contains("txt_state TextView text=\"Andhra Pradesh\"", phone.WaitFor("txt_street"));
            // Opening the city picker with no state chosen is refused with an error on edtState.
            Assert.Contains("edtState EditText error=\"please select state.\"", phone.Do("tap txtCity"));
            Assert.Contains("activity: StatesActivity", phone.Do("tap txtState"));
            // The first state in the search list is picked, and the city list that follows is
            // loaded for that state.
            Assert.Contains("txtState TextView text=\"Andhra Pradesh\"", phone.Do("item searchList 0"));
            phone.Do("tap txtCity");
            Assert.Contains("textViewQuestion TextView text=\"Vijayawada\"", phone.WaitFor("activity: CityActivity"));
            Assert.Contains("txtCity TextView text=\"Vijayawada\"", phone.Do("item listview 1"));
        }

        [Theory]
        [InlineData("", "suresh@mail.example", "txt_personName EditText error=\"please enter name\"")]
        [InlineData("Suresh", "", "txt_email EditText error=\"please enter email\"")]
        public void ProfileWithoutNameOrEmailIsNotSaved(string name, string email, string shown)
        {
            using var phone = new Device(server);
            StartTests.SignIn(phone, server, "9876500001", "Lakshmi");
            phone.Do("item HomeViewPagerContainerLayout_Viewpager 2");
            phone.Do("type txt_personName " + name);
            phone.Do("type txt_email " + email);
            var screen = phone.Do("tap edit");
            Assert.Contains(shown, screen);
            // No toast at all means the save was stopped at the field check, before any success
            // message.
            Assert.DoesNotContain("toast:", screen);
        }
    }
}
