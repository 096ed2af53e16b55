/*
 * Checks the announcement group picker from the admin's phone. Groups chosen by a parent's
 * checkbox with Members, by drilling into child groups and by search all reach the compose screen;
 * a group taken with its hierarchy refuses to untick its children and lists them not at all. A
 * group unticked on a return visit drops off the post, so a member of it signed in on a fresh
 * device does not see it. A leaf group's card lists its members, filters them by search and opens
 * one whose Call button dials the number.
 */
using System;
using Xunit;

namespace Project9.Tests
{
    // J20-J21: target groups picked through the hierarchy and the search; group card, members, member contact.
    public class GroupsTests : IClassFixture<AdminFixture>
    {
        readonly AdminFixture f;
        public GroupsTests(AdminFixture f) { this.f = f; }

        static Device OpenFilter(AdminFixture f)
        {
            // Every test gets its own phone started from the fixture's signed-in admin storage.
            var phone = f.Phone();
            phone.Do("tap imgSave");
            phone.Do("tap linearlayout_announcements");
            // The title check makes sure later taps land on the filter screen.
            Assert.Contains("activity: GroupsFilterActivity \"Select Groups\"", phone.Do("tap addGroup"));
            return phone;
        }

        [Fact]
        public void GroupsPickedInTheHierarchyAndTheSearchComeBackToTheComposeScreen()
        {
            using var phone = OpenFilter(f);
            // A "#n" suffix picks the n-th view with that id, counting from #0, so this is the
            // second group's checkbox.
            phone.Do("tap checkBoxGroup#1");                       // Visakhapatnam, a parent: Hierarchy / Members
            // Row 1 of the list is Members (row 0 is Hierarchy, as the next test uses), which is
            // why Visakhapatnam's IsHierarchy switch reads unchecked on the compose screen.
            phone.Do("item FilterListview 1");
            Assert.Contains("\"Andhra Pradesh\"", phone.Do("tap LayoutGroup#0"));
            phone.Do("tap checkBoxGroupDetails");                  // Guntur
            phone.Do("tap searchlayout");
            // zzz matches no group, so only the "No matches found" row shows.
            Assert.Contains("TextGroupDetailName TextView text=\"No matches found\"", phone.Do("type txtSearchQuestions zzz"));
            var found = phone.Do("type txtSearchQuestions Hyd");
            Assert.Contains("TextGroupDetailName TextView text=\"Hyderabad\"", found);
            // Guntur was ticked before but does not match Hyd, so the search lists name matches,
            // not earlier picks.
            Assert.DoesNotContain("Guntur", found);
            phone.Do("tap checkBoxGroupDetails");
            phone.Do("back");
            var compose = phone.Do("tap optionsButtonImage");
            Assert.Contains("activity: AddAnnouncementActivity", compose);
            // The \s+ ties the unchecked switch to the line directly before Visakhapatnam's name,
            // so the switch checked belongs to that group.
            Assert.Matches("IsHierarchy Switch unchecked\\s+tvGroupName TextView text=\"Visakhapatnam\"", compose);
            Assert.Contains("tvGroupName TextView text=\"Guntur\"", compose);
            Assert.Contains("tvGroupName TextView text=\"Hyderabad\"", compose);
        }

        [Fact]
        public void AGroupTakenWithItsHierarchyLocksItsChildGroups()
        {
            using var phone = OpenFilter(f);
            phone.Do("tap checkBoxGroup#0");                       // Andhra Pradesh
            phone.Do("item FilterListview 0");                     // Hierarchy
            phone.Do("tap LayoutGroup#0");
            Assert.Contains("toast: You are selected entire hierarchy. You can't deselect the child groups.", phone.Do("tap checkBoxGroupDetails"));
            var compose = phone.Do("tap optionsButtonImage");
            Assert.Matches("IsHierarchy Switch checked\\s+tvGroupName TextView text=\"Andhra Pradesh\"", compose);
            // Children covered by the whole hierarchy are not listed on their own, so Guntur is
            // absent.
            Assert.DoesNotContain("Guntur", compose);
        }

        [Fact]
        public void AGroupUntickedOnASecondVisitDoesNotReceiveThePost()
        {
            using (var admin = OpenFilter(f))
            {
                // The first visit ticks Gajuwaka in Visakhapatnam's children and Guntur through
                // the search.
                admin.Do("tap LayoutGroup#1");
                admin.Do("tap checkBoxGroupDetails");               // Gajuwaka
                admin.Do("tap searchlayout");
                admin.Do("type txtSearchQuestions Guntur");
                admin.Do("tap checkBoxGroupDetails");
                admin.Do("back");
                admin.Do("tap optionsButtonImage");
                admin.Do("tap addGroup");
                admin.Do("tap LayoutGroup#1");
                // Returning to the same children shows Gajuwaka still ticked, so the picker
                // restores earlier choices.
                Assert.Contains("checkBoxGroupDetails CheckBox checked", admin.Screen);
                admin.Do("tap checkBoxGroupDetails");               // Gajuwaka unticked
                var compose = admin.Do("back");
                Assert.Contains("tvGroupName TextView text=\"Guntur\"", compose);
                Assert.DoesNotContain("Gajuwaka", compose);
                admin.Do("type titleAnnoucement Polio drops on Sunday");
                // The post's title on the resulting screen shows the announcement went out.
                Assert.Contains("Polio drops on Sunday", admin.Do("tap PostAnnouncement"));
            }
            // A fresh device with new temp storage, so nothing from the admin's phone carries
            // over.
            using var lakshmi = new Device(f.Server);
            StartTests.SignIn(lakshmi, f.Server, "9876500001", "Lakshmi");         // Gajuwaka
            // WaitFor waits until that item is shown, so the feed has loaded before the absence of
            // the post is checked.
            Assert.DoesNotContain("Polio drops", lakshmi.WaitFor("How to use the community app"));
        }

        [Fact]
        public void GroupCardListsTheGroupsMembersAndOpensAMembersContact()
        {
            using var phone = OpenFilter(f);
            phone.Do("tap LayoutGroup#1");                          // Visakhapatnam's child groups
            // Tapping the row rather than its checkbox opens the leaf group's card.
            var card = phone.Do("tap LayoutGroupDetail");           // Gajuwaka, a leaf: its card
            Assert.Contains("txtViewGroup TextView text=\"Gajuwaka\"", card);
            // The card must count exactly one member for Gajuwaka.
            Assert.Contains("txtgpholdmemberscontents TextView text=\"1\"", card);
            phone.Do("tap membersLay");
            // Polls until a member row appears, since the list is not required to be there right
            // after the tap.
            var members = phone.WaitFor("searchResultText");
            Assert.Contains("billPaymentList ListView rows=1", members);
            Assert.Contains("searchResultText TextView text=\"Lakshmi Devi\"", members);
            // A name with no member filters the list down to zero rows.
            Assert.Contains("billPaymentList ListView rows=0", phone.Do("type search_src_text Suresh"));
            phone.Do("type search_src_text lak");
            // After the "lak" filter, row 0 is the one matching member, whose details open.
            var details = phone.Do("item billPaymentList 0");
            Assert.Contains("textViewPersonName TextView text=\"Shri. Lakshmi Devi\"", details);
            Assert.Contains("textViewAddress TextView text=\"Visakhapatnam, Andhra Pradesh, India\"", details);
            // The call button hands a DIAL intent with the member's number to the system rather
            // than calling in the app.
            Assert.Contains("external: android.intent.action.DIAL tel:9876500001", phone.Do("tap button1"));
        }
    }

    // the admin (9876543210) signed in once; each test starts the phone again from a copy of that storage
    public sealed class AdminFixture : HomeFixture
    {
        public AdminFixture() { Phone("9876543210").Dispose(); }

        public string Data => DataOf("9876543210");

        public Device Phone() => Phone("9876543210");
    }
}
