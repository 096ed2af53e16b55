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

        // the seed's "Health camp" (5 Feb 2017, by 9876543210 for Guntur) is the only event in the tab's fixed days
        [Theory]
        [InlineData("9876500003", "activity: ScheduleDetailsActivity \"Schedule\"")]
        [InlineData("9876543210", "activity: AddNewScheduleActivity")]
        public void AnEventOnTheScheduleListOpensItsDetailsOrItsOwnersEditor(string mobile, string opened)
        {
            using var phone = new Device(server);
            StartTests.SignIn(phone, server, mobile, "Member");
            var list = phone.Do("item HomeViewPagerContainerLayout_Viewpager 1");
            Assert.Contains("textView_EventName_ScheduleItems TextView text=\"Health Camp\"", list);
            var details = phone.Do("tap linear_ChecklistContainer#8");
            Assert.Contains(opened, details);
            if (opened.Contains("Details"))
            {
                Assert.Contains("carrypuropose TextView text=\"Health camp\"", details);
                Assert.Contains("dateinfo TextView text=\"Sunday 10:00 AM - 01:00 PM\"", details);
                Assert.Contains("venue TextView text=\"Primary School, Guntur\"", details);
                Assert.Contains("authorname TextView text=\"Ravi Kumar\"", details);
            }
        }

        [Fact]
        public void ProfileNameAndPhotoEditReachesTheServerAndSurvivesARestart()
        {
            var photo = Path.Combine(Directory.CreateTempSubdirectory("photo").FullName, "me.jpg");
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
                phone.Do("tap edit");
                Assert.Contains("toast: Succesfully updated.", phone.WaitFor("Succesfully updated."));
                data = phone.DataDirectory;
            }
            using (var http = new HttpClient())
                Assert.NotEmpty(http.GetByteArrayAsync("http://127.0.0.1:" + server.Port + "/Images/ProfileImages/3a000000-0000-0000-0000-000000000003_BigImage.jpg").Result);
            using (var again = new Device(server, data))
            {
                again.Do("tap imgSkip");
                var profile = again.Do("item HomeViewPagerContainerLayout_Viewpager 2");
                Assert.Contains("txt_personName EditText text=\"Suresh Kumar Reddy\"", profile);
                Assert.Contains("txt_mobilenumber TextView text=\"9876500002\"", profile);
            }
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
            Assert.DoesNotContain("toast:", screen);
        }
    }
}
