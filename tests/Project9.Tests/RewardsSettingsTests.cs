/*
 * Checks the side-menu and settings screens: reward points and the leader board, the log viewer
 * with its filter, sync and clear actions, the help switch and scan beep, and the links that hand
 * off to outside apps. Most tests share one fixture server and sign in a fresh Device. The leader
 * board test starts its own Server, so points earned in other tests cannot change the expected
 * order. Drawer reaches a menu entry by its title, and the help test reuses a device's data
 * directory to see what a later start shows.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Project9.Tests
{
    // J26-J31: rewards, settings and scan, contact us, about, the log viewer, rate the app.
    public class RewardsSettingsTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// One server serves every test of this class, so data a test creates on it stays there for
        /// later tests.
        /// </summary>
        readonly Server server;
        public RewardsSettingsTests(ServerFixture f) { server = f.Server; }

        /// <summary>
        /// Opens the side menu, taps the entry with the given title and returns the screen that
        /// follows.
        /// </summary>
        static string Drawer(Device phone, string title)
        {
            var menu = phone.Do("tap toolbar");
            // Cuts away the text before the drawer list, so only that list's row markers are
            // counted.
            menu = menu.Substring(menu.IndexOf("left_drawer ListView"));
            // Each row starts with an indexed marker line. Counting the markers before the title
            // and subtracting one gives the title's row, so markers [0] and [1] before it select
            // row 1. If the title is missing, IndexOf returns -1 and Substring throws.
            int row = Regex.Matches(menu.Substring(0, menu.IndexOf("optionMenuTitle TextView text=\"" + title + "\"")), @"\n\s+\[\d+\]\n").Count - 1;
            return phone.Do("item left_drawer " + row);
        }

        [Fact]
        public void RewardPointsShownAreTheServersAwardsAndTheirSum()
        {
            using var phone = new Device(server);
            StartTests.SignIn(phone, server, "9876500002", "Lakshmi");
            phone.Do("tap toolbar");
            var screen = phone.Do("tap linearReward");
            // The list fills asynchronously, so the screen is read again once a reward type shows.
            screen = phone.WaitFor("txtRewardType");
            Assert.Contains("activity: RewardActivity \"Reward Points\"", screen);
            Assert.Contains("txtRewardType TextView text=\"Daily login\"", screen);
            // Adds up every points value on the screen, parsing each as a long.
            long sum = Regex.Matches(screen, "txtRewardPoints TextView text=\"(\\d+)\"").Sum(m => long.Parse(m.Groups[1].Value));
            Assert.Contains("tvRewardPointsValue TextView text=\"" + sum + "\"", screen);
            phone.Do("back");
            phone.Do("tap toolbar");
            screen = phone.Do("tap linearReward");                  // asks only for the rewards since the last sync
            // An unchanged total shows that the second, incremental fetch neither duplicates nor
            // drops rewards.
            Assert.Contains("tvRewardPointsValue TextView text=\"" + sum + "\"", phone.WaitFor("txtRewardType"));
            screen = phone.Do("tap badgestabLayout");
            Assert.Contains("activity: RewardActivity \"My Badges\"", screen);
            // The badges tab is a web view on the test server's own port, not the rewards list.
            Assert.Contains("blogWebView WebView url=\"http://127.0.0.1:" + server.Port + "/MobileBadges?active=3\"", screen);
            Assert.DoesNotContain("rewardsListView", screen);
        }

        [Fact]
        public void TheLeaderBoardOrdersTheKnownMembersByPointsAndOpensALeader()
        {
            // A private server keeps points earned in other tests out of this ranking.
            using var own = new Server();
            using (var anita = new Device(own)) StartTests.SignIn(anita, own, "9876500003", "Anita");   // a login earns 10 points
            using var phone = new Device(own);
            StartTests.SignIn(phone, own, "9876543210", "Ravi");
            phone.Do("tap imgSave");
            phone.Do("tap linearlayout_announcements");
            phone.Do("tap addGroup");
            phone.Do("tap LayoutGroup#1");
            phone.Do("tap LayoutGroupDetail");
            phone.Do("tap membersLay");                        // the members are synced to the phone
            phone.WaitFor("searchResultText");
            // Four back steps return from the members list to the home screen before the menu
            // opens.
            for (int i = 0; i < 4; i++) phone.Do("back");
            phone.Do("tap toolbar");
            phone.Do("tap linearReward");
            var board = phone.Do("tap LeaderBoardTabLayout");
            Assert.Contains("activity: RewardActivity \"Leader Board\"", board);
            var names = Regex.Matches(board, "searchResultText TextView text=\"([^\"]+)\"").Select(m => m.Groups[1].Value);
            // Expects the signed-in admin first, the member who signed in second and a third
            // member last, so the ranking follows the points the server holds.
            Assert.Equal(new[] { "Ravi Kumar", "Anita Rao", "Lakshmi Devi" }, names);
            // Row 1 is the member from the separate sign-in, and the detail must show the points
            // that login earned.
            var leader = phone.Do("item LeaderBordListView 1");
            Assert.Contains("textViewPersonName TextView text=\"Shri. Anita Rao\"", leader);
            Assert.Contains("textViewRewardPointsValue TextView text=\"10\"", leader);
        }

        [Fact]
        public void LogsAreListedSyncedToTheServerAndLeaveTheList()
        {
            using var phone = new Device(server);
            StartTests.SignIn(phone, server, "9876500003", "Sita");
            var screen = Drawer(phone, "Logger");
            Assert.Contains("activity: BlackBoxActivity \"BlackBox View\"", screen);
            // Keeps the first row's time and message so the reopened list can be checked for them.
            var first = Regex.Match(screen, "blackboxrow_txtCreatedDateTime TextView text=\"[^\"]+\"\\s+blackboxrow_txtMessageValue TextView text=\"[^\"]+\"").Value;
            Assert.NotEmpty(first);
            var details = phone.Do("item blackbox_view_listview 0");
            Assert.Contains("activity: BlackBoxDetailsActivity \"Logger\"", details);
            Assert.Contains("blackboxrow_txtMethodNameValue", details);
            phone.Do("back");
            Assert.Contains("date_and_time TextView text=\"COMMENT\"", phone.Do("tap blackbox_filter_options_imageview"));
            phone.Do("back");
            Assert.Contains("toast: Synced successfully..", phone.Do("tap blackbox_sync_to_server_imageview"));
            phone.Do("back");
            // After the sync the list is reopened; synced entries are gone from it and it has zero
            // rows.
            screen = Drawer(phone, "Logger");
            Assert.DoesNotContain(first, screen);
            Assert.Contains("blackbox_view_listview ListView rows=0", screen);
            // With no rows, the back-arrow clear action only reports that there is nothing to
            // clear.
            Assert.Contains("toast: No data to clear", phone.Do("tap blackbox_back_arrow_icon"));
            screen = phone.Do("tap blackbox_sync_to_server_imageview");
            Assert.Contains("toast: There is no pending items sync.", screen);
            // A second sync finds nothing pending and shows no dialog.
            Assert.DoesNotContain("dialog:", screen);
        }

        [Fact]
        public void ClearedLogsAreNeitherFilteredNorSynced()
        {
            using var phone = new Device(server);
            StartTests.SignIn(phone, server, "9876500003", "Sita");
            Drawer(phone, "Logger");
            // The back-arrow icon asks to clear the logs, and button1 confirms, after which the
            // empty-list layout shows.
            phone.Do("tap blackbox_back_arrow_icon");
            Assert.Contains("blackbox_norecords_layout", phone.Do("tap button1"));
            Assert.Contains("toast: No data to filter", phone.Do("tap blackbox_filter_options_imageview"));
            Assert.Contains("toast: There is no pending items sync.", phone.Do("tap blackbox_sync_to_server_imageview"));
            // Waiting one second shows that no late toast follows the refused actions.
            Assert.DoesNotContain("toast:", phone.Do("wait 1"));
        }

        [Fact]
        public void TheHelpSwitchChoosesTheNextStartScreenAndAScanBeeps()
        {
            string data;
            using (var phone = new Device(server))
            {
                StartTests.SignIn(phone, server, "9876500001", "Ravi");
                var screen = phone.Do("tap imgConnection");
                Assert.Contains("activity: SettingsActivity \"Settings\"", screen);
                // The switch starts unchecked, so one tap turns it on.
                Assert.Contains("settings_Help_switch Switch checked", phone.Do("tap settings_Help_switch"));
                phone.Do("tap settings_ScanForFastHandOff_btn");
                // A scan in this mode plays a raw resource sound.
                Assert.Contains("media: play android.resource://raw/", phone.Do("scan QR-1234"));
                phone.Do("tap settings_ScanForFastHandOff_BaBeepOnly_btn");
                // After beep-only mode is chosen, cancelling the scan plays nothing.
                Assert.DoesNotContain("media: play", phone.Do("cancel"));
                // Keeps the data directory so the next Device starts from the same stored state
                // instead of a fresh install.
                data = phone.DataDirectory;
            }
            using (var again = new Device(server, data))
            {
                // Even with help turned on in the previous run, this start opens the home screen.
                Assert.Contains("activity: HomeActivity", again.Screen);
                again.Do("tap imgConnection");
                again.Do("tap settings_Help_switch");
                // After two taps the switch reads unchecked, and the third start opens the help
                // slider, so the start screen follows the value saved here.
                Assert.Contains("settings_Help_switch Switch unchecked", again.Do("tap settings_Help_switch"));
            }
            using (var third = new Device(server, data))
                Assert.Contains("activity: HelpSliderActivity", third.Screen);
        }

        [Fact]
        public void ContactAboutAndRateOpenTheirScreensAndOutsideApps()
        {
            using var phone = new Device(server);
            StartTests.SignIn(phone, server, "9876543210", "Admin");
            // Each outside action is reported as an external intent line; here the call layout
            // dials the contact number.
            Assert.Contains("external: android.intent.action.DIAL tel:+910000000000", phone.Do("tap call_us_layout"));
            phone.Do("tap toolbar");
            Assert.Contains("external: android.intent.action.VIEW https://www.facebook.com/examplepage/", phone.Do("tap imgfb"));
            phone.Do("tap toolbar");
            Assert.Contains("external: android.intent.action.VIEW http://www.studio-site.example/", phone.Do("tap lnloginsiteclk"));
            phone.Do("tap imgSave");
            Assert.Contains("external: android.intent.action.VIEW market://details?id=com.project9.android", phone.Do("tap linearlayout_rateus"));
            phone.Do("back");
            Assert.Contains("txtAboutTitle TextView text=\"COMMUNITY APP\"", Drawer(phone, "About Us"));
            phone.Do("back");
            Assert.Contains("activity: ContactUsActivity \"Contact US\"", Drawer(phone, "Contact Us"));
            // Without a location, the map action is refused with a toast.
            Assert.Contains("toast: Couldn't retrieve GPS locaton.", phone.Do("tap lnLocation"));
            Assert.Contains("external: android.intent.action.DIAL tel:+910000000000", phone.Do("tap img_phone"));
            Assert.Contains("external: android.intent.action.SEND plain/text android.intent.extra.EMAIL=[contact@sampleorg.example]", phone.Do("tap img_mail"));
            Assert.Contains("external: android.intent.action.VIEW http://www.sampleorg.example/", phone.Do("tap img_web"));
            Assert.Contains("external: android.intent.action.VIEW https://twitter.com/SampleOrgOfficial", phone.Do("tap imgTwitter"));
            // This icon starts no outside app.
            Assert.DoesNotContain("external:", phone.Do("tap imgYouTube"));
            phone.Do("back");
            phone.Do("gps 17.7 83.3");
            Drawer(phone, "Contact Us");
            // Once a location is set, the same action opens a map route that starts at that
            // location and ends at a fixed point.
            Assert.Contains("external: android.intent.action.VIEW http://maps.google.com/maps?saddr=17.7,83.3&daddr=16.000000,81.000000", phone.Do("tap lnLocation"));
        }
    }
}
