/*
 * Tests of the wall a member sees after sign-in, all using one HomeFixture. The fixture signs each
 * mobile in only once and caches that device's storage. Each Phone call copies the cached storage
 * into a new temporary directory, so every test starts signed in, and what a test changes on its
 * device stays with that copy. Changes on the server, such as a deleted post or a like, remain for
 * the other tests that use the fixture. Likers opens the likers sheet with a long tap and then
 * goes back, so the same card target can be tapped again. On comes from EngageTests and finds a
 * card's view by its title.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;
using static Project9.Tests.EngageTests;

namespace Project9.Tests
{
    // J4-J6, J32: the wall after sign-in, its tabs, filter, search and drawer categories, a post's menu, Like, sign out.
    public class HomeTests : IClassFixture<HomeFixture>
    {
        readonly HomeFixture f;
        public HomeTests(HomeFixture f) { this.f = f; }

        /// <summary>
        /// Returns the sheet's screen, then goes back to the wall, so the card's ID stays valid for
        /// the next tap.
        /// </summary>
        static string Likers(Device phone, string likes)
        {
            phone.Do("longtap " + likes);
            var sheet = phone.WaitFor("userLikedsCount");
            phone.Do("back");
            return sheet;
        }

        [Fact]
        public void MemberSeesThePostsAimedAtTheirGroupsAndTheBottomTabsTurnThePages()
        {
            using var phone = f.Phone("9876500002");                 // Hyderabad: only the India-wide posts
            var wall = phone.Screen;
            Assert.Contains("blogTitle TextView text=\"Independence Day celebrations\"", wall);
            Assert.Contains("labelAnnouncementInfo TextView text=\"How to use the community app\"", wall);
            Assert.Contains("Tree planting at the district office", wall);
            Assert.DoesNotContain("Water supply", wall);              // Visakhapatnam
            Assert.DoesNotContain("Free health check-up camp", wall); // Andhra Pradesh
            // The bottom tabs are not laid out in page order: the fifth tab turns to page 2 of 4
            // and the fourth tab to page 3.
            Assert.Contains("page=\"2/4\"", phone.Do("tap fifth_home_tab_tab_layout"));
            Assert.Contains("page=\"3/4\"", phone.Do("tap fourth_home_tab_tab_layout"));
            Assert.Contains("page=\"1/4\"", phone.Do("tap third_home_tab_button_layout"));
            Assert.Contains("page=\"0/4\"", phone.Do("tap walls_home_tab_layout"));
        }

        [Fact]
        public void FilterSearchAndDrawerCategoriesNarrowTheWall()
        {
            using var phone = f.Phone("9876500002");
            // Counts taken from the wall itself: each card has a down-arrow menu, and each
            // announcement carries a published line. The filter dialog's totals must match these
            // counts.
            int cards = Regex.Matches(phone.Screen, "ImgDownArrow ").Count, announcements = Regex.Matches(phone.Screen, "text=\"AnnouncementPublished /").Count;
            var dialog = phone.Do("tap imgfilterHomeWallData");
            // [^\[]* keeps each label and its total inside the same dialog row.
            Assert.Matches("text=\"Wall\"[^\\[]*totalItemcount TextView text=\"" + cards + "\"", dialog);
            Assert.Matches("text=\"Announcements\"[^\\[]*totalItemcount TextView text=\"" + announcements + "\"", dialog);
            Assert.Matches("text=\"Videos\"[^\\[]*totalItemcount TextView text=\"1\"", dialog);
            // Filter row 1 keeps the announcements only.
            var shown = phone.Do("item FilterList 1");
            Assert.Contains("How to use the community app", shown);
            Assert.DoesNotContain("Independence Day celebrations", shown);
            phone.Do("tap imgfilterHomeWallData");
            // Filter row 3 has no items, so the wall shows its empty text instead.
            Assert.Contains("emptyWallText TextView text=\"News & Updates data not available\"", phone.Do("item FilterList 3"));

            // The search ignores case: the uppercase query finds the title in mixed case.
            var found = phone.Do("type search_src_text TREE");
            Assert.Contains("Tree planting at the district office", found);
            Assert.DoesNotContain("Independence Day celebrations", found);
            Assert.Contains("Independence Day celebrations", phone.Do("type search_src_text ravi"));   // the author's name
            Assert.Contains("noDataFoundMessage TextView text=\"No matches found\"", phone.Do("type search_src_text zzz"));
            // Clearing the search brings back the full wall before the drawer is opened.
            phone.Do("type search_src_text ");

            // lnConnectionStatus opens the left drawer; for this member, entry 7 is an empty
            // knowledge-game category.
            phone.Do("tap lnConnectionStatus");
            Assert.Contains("tvnoData TextView text=\"knowledge game not available\"", phone.Do("item left_drawer 7"));
        }

        [Fact]
        public void OthersPostsMenuMarksTheAuthorImportantAndHidesAPostAndFavouritesHaveTheirTab()
        {
            using var phone = f.Phone("9876500003");                 // Guntur: Ravi's posts to Andhra Pradesh and India
            Assert.Contains("syncImage ImageView image=\"importantmessageenglish\"", phone.Do("tap LinInboxTabs"));
            phone.Do("tap LinHomeTabs");
            // The target is kept because the card stays in its place until it is hidden later in
            // this test.
            var gallery = On(phone.Screen, "Independence Day celebrations", "ImgDownArrow");
            phone.Do("tap " + gallery);
            // The first menu entry marks the author as important, and after that the author's
            // other post shows on the Inbox tab.
            Assert.Contains("toast: Ravi Kumar Added as a Important", phone.Do("item listView_context_menu_items 0"));
            Assert.Contains("Free health check-up camp", phone.Do("tap LinInboxTabs"));

            phone.Do("tap LinHomeTabs");
            Assert.Contains("toast: Added to favourites", phone.Do("tap " + On(phone.Screen, "Free health check-up camp", "favLinearlayout")));
            // LinSearchTabs lists only favourites, so the post that was not favourited is absent.
            var favourites = phone.Do("tap LinSearchTabs");
            Assert.Contains("Free health check-up camp", favourites);
            Assert.DoesNotContain("Independence Day celebrations", favourites);

            phone.Do("tap LinHomeTabs");
            phone.Do("tap " + gallery);
            // Once the author is important, the same menu offers to remove them.
            Assert.Contains("Remove from Important List", phone.Screen);
            // The second entry asks before it hides the post; button1 confirms, and the card
            // leaves the wall.
            Assert.Contains("Are you sure you want to hide this post?", phone.Do("item listView_context_menu_items 1"));
            Assert.DoesNotContain("Independence Day celebrations", phone.Do("tap button1"));

            phone.Do("tap LinInboxTabs");
            phone.Do("tap " + On(phone.Screen, "Free health check-up camp", "ImgDownArrow"));
            Assert.DoesNotContain("Free health check-up camp", phone.Do("item listView_context_menu_items 0"));   // Remove from Important List
        }

        [Fact]
        public void LikeThenUnlikeThenLikeAgainLeavesOneLikeOnTheServer()
        {
            using var phone = f.Phone("9876500001");
            // Three taps on the same card like, unlike and like again. The sheet counts 1, 0 and
            // 1, so the taps toggle the like rather than add to it.
            var card = On(phone.Screen, "Beach clean-up drive this Sunday", "likesLinearLayout");
            phone.Do("tap " + card);
            var sheet = Likers(phone, card);
            Assert.Contains("userLikedsCount TextView text=\"1\"", sheet);
            Assert.Contains("userNameTV TextView text=\"Lakshmi Devi\"", sheet);
            phone.Do("tap " + card);
            Assert.Contains("userLikedsCount TextView text=\"0\"", Likers(phone, card));
            phone.Do("tap " + card);
            Assert.Contains("userLikedsCount TextView text=\"1\"", Likers(phone, card));
        }

        [Fact]
        public void OwnPostIsDeletedOnlyOnConfirmationAndThenReachesNoOtherWall()
        {
            using (var admin = f.Phone("9876543210"))
            {
                // The menu of the author's own card offers Edit. Its first entry asks for
                // confirmation, and button2 declines, so the post stays.
                admin.Do("tap " + On(admin.Screen, "Health camp", "ImgDownArrow"));
                Assert.Contains("textView_ContextMenu_ItemTitle TextView text=\"Edit\"", admin.Screen);
                admin.Do("item listView_context_menu_items 0");
                Assert.Contains("Health camp", admin.Do("tap button2"));
                admin.Do("tap " + On(admin.Screen, "Health camp", "ImgDownArrow"));
                admin.Do("item listView_context_menu_items 0");
                // The same steps with button1 confirm the deletion, and the card leaves the wall
                // before the success toast.
                Assert.DoesNotContain("Health camp", admin.Do("tap button1"));
                admin.WaitFor("toast: Successfully deleted.");
            }
            // A member signed in afresh on the same server does not get the deleted post, although
            // the wall has loaded.
            using var member = new Device(f.Server);
            StartTests.SignIn(member, f.Server, "9876500003", "Anita");
            var wall = member.WaitFor("Free health check-up camp");
            Assert.Contains("Free health check-up camp", wall);
            // The closing quote makes only a title that ends there count, so the other camp post
            // cannot match.
            Assert.DoesNotContain("Health camp\"", wall);
        }

        [Fact]
        public void SignOutFromTheDrawerReturnsToLoginAndTheNextStartStaysThere()
        {
            string data;
            using (var phone = f.Phone("9876543210"))
            {
                phone.Do("tap lnConnectionStatus");
                Assert.Contains("optionMenuTitle TextView text=\"SignOut\"", phone.Screen);
                // Entry 12 of the drawer is SignOut, which leads to the login screen.
                Assert.Contains("activity: LoginActivity", phone.Do("item left_drawer 12"));
                data = phone.DataDirectory;
            }
            // A new device on the signed-out storage starts on login, so the sign-out was written
            // to storage.
            using var again = new Device(f.Server, data);
            Assert.Contains("activity: LoginActivity", again.Screen);
        }
    }

    // one server; each mobile signs in once, and each phone starts on its own copy of that device's storage
    public class HomeFixture : ServerFixture
    {
        /// <summary>
        /// Maps a mobile to the data directory of the device that signed it in; a mobile is signed
        /// in only on its first request.
        /// </summary>
        readonly Dictionary<string, string> signedIn = new Dictionary<string, string>();

        /// <summary>
        /// When pref is given, that key in the copied preferences JSON is set to value before the
        /// app starts. The wall is not waited for in that case, and the caller checks what the app
        /// shows.
        /// </summary>
        public Device Phone(string mobile, string pref = null, string value = null)
        {
            if (!signedIn.TryGetValue(mobile, out var data))
            {
                using var first = new Device(Server);
                StartTests.SignIn(first, Server, mobile, "Member");
                // The wall must have loaded before the directory is cached; the device itself is
                // disposed at the end of this block, and only its directory is kept.
                first.WaitFor("blogpostdate");
                signedIn[mobile] = data = first.DataDirectory;
            }
            // A fresh copy for each phone, so changes one phone makes to its storage never reach a
            // later phone of the same mobile.
            var copy = Directory.CreateTempSubdirectory("device").FullName;
            foreach (var file in Directory.GetFiles(data, "*", SearchOption.AllDirectories))
            {
                // The relative path keeps the subdirectory layout, so the preferences file is
                // found at the same place in the copy.
                var to = Path.Combine(copy, Path.GetRelativePath(data, file));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(file, to);
            }
            if (pref != null)
            {
                var prefs = Path.Combine(copy, "shared_prefs", "YUVA KERATALU.json");
                var json = JsonNode.Parse(File.ReadAllText(prefs));
                json[pref] = value;
                File.WriteAllText(prefs, json.ToJsonString());
            }
            var phone = new Device(Server, copy);
            // A start on copied storage can show the help slider first; skipping it leads on to
            // the wall.
            if (phone.Screen.Contains("activity: HelpSliderActivity")) phone.Do("tap imgSkip");
            if (pref == null) phone.WaitFor("blogpostdate");
            return phone;
        }

        /// <summary>
        /// Throws KeyNotFoundException for a mobile that Phone has not signed in yet.
        /// </summary>
        public string DataOf(string mobile) => signedIn[mobile];
    }
}
