/*
 * Runs the app on simulated devices against a server to check engagement features: comments, the
 * sheet of people who like a post, the voters of a survey option, and an author's engaged, reached
 * and potential-reach views. On finds a view on a given wall card and turns it into the "ID#k"
 * target that Do commands take. Member starts a device, signs it in and waits for the survey card,
 * so the wall is loaded before On reads the screen. Each test makes its own Server, so the counts
 * it checks start from the seeded data and are not changed by other tests. A device that is
 * disposed before another signs in leaves its actions only on the server, where the next member
 * must pick them up.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Project9.Tests
{
    // J6-J8: comments, who liked a post, engagement and reach of an own post, voters of a survey option.
    public class EngageTests
    {
        // "ID#k" of the view ID on the wall card that shows the title (rows are listed in order)
        internal static string On(string screen, string title, string id)
        {
            // The title is searched for with its quotes, so it must be the whole text of a view; a
            // title that only contains it is not matched.
            int t = screen.IndexOf("\"" + title + "\"");
            Assert.True(t >= 0, "no card \"" + title + "\" on the wall:\n" + screen);
            // Each row of the wall list starts on a new line indented twelve spaces and opening
            // with "["; the last such start before the title is the start of that card's own row.
            int row = screen.LastIndexOf("\n            [", t);
            // Counts the lines before the row that begin with the view ID followed by a space,
            // which gives the zero-based index of this card's view among views with the same ID.
            // For example, if two earlier cards each show commentsTextView, the result is
            // "commentsTextView#2". The trailing space stops a longer ID that starts with the same
            // letters from being counted.
            return id + "#" + Regex.Matches(screen.Substring(0, row), @"\n\s+" + id + " ").Count;
        }

        /// <summary>
        /// Returns a signed-in device that is still open; the caller must dispose it.
        /// </summary>
        internal static Device Member(Server server, string mobile, string name)
        {
            var phone = new Device(server);
            StartTests.SignIn(phone, server, mobile, name);
            phone.WaitFor("Community survey");
            return phone;
        }

        [Fact]
        public void CommentPostedByOneMemberIsSeenByAnotherAndAnEmptyOneIsRefused()
        {
            using var server = new Server();
            using (var lakshmi = Member(server, "9876500001", "Lakshmi"))
            {
                // The output of the following wait is added to the tap's output, so a toast that
                // appears while the comments load is still caught by the check that no toast is
                // shown.
                var open = lakshmi.Do("tap " + On(lakshmi.Screen, "Community survey", "commentsTextView")) + lakshmi.Do("wait 1");
                Assert.Contains("activity: CommentsActivity \"0 Comments Count\"", open);
                Assert.DoesNotContain("toast:", open);
                // Submitting while the comment box is still empty must be refused with a toast and
                // nothing posted.
                Assert.Contains("toast: please provide comments", lakshmi.Do("tap Submit_Comment_Layout"));
                lakshmi.Do("type add_comments Roads first please");
                lakshmi.Do("tap Submit_Comment_Layout");
                // The comment is listed under the member's full profile name, which is not the
                // name passed to SignIn.
                Assert.Contains("commentrow_txtUserName TextView text=\"Lakshmi Devi\"", lakshmi.WaitFor("Roads first please"));
                Assert.DoesNotContain("toast:", lakshmi.Screen);
            }
            // The first device is already disposed at this point, so the second member can only
            // get the comment from the server.
            using var kiran = Member(server, "9876500101", "Kiran");
            kiran.Do("tap " + On(kiran.Screen, "Community survey", "commentsTextView"));
            var screen = kiran.WaitFor("Roads first please");
            // The comments screen title carries the count, and it now shows the single comment.
            Assert.Contains("activity: CommentsActivity \"1 Comments Count\"", screen);
            Assert.Contains("commentrow_txtComment TextView text=\"Roads first please\"", screen);
            Assert.Contains("commentrow_txtUserName TextView text=\"Lakshmi Devi\"", screen);
        }

        [Fact]
        public void LongPressOnLikeListsThePeopleWhoLikeThePost()
        {
            using var server = new Server();
            using var lakshmi = Member(server, "9876500001", "Lakshmi");
            using var kiran = Member(server, "9876500101", "Kiran");
            // nobody likes it yet: an empty sheet
            kiran.Do("longtap " + On(kiran.Screen, "Community survey", "likesLinearLayout"));
            // The count is read from the sheet that the long tap opened; an empty sheet must come
            // without an error toast.
            Assert.Contains("userLikedsCount TextView text=\"0\"", kiran.WaitFor("userLikedsCount"));
            Assert.DoesNotContain("toast:", kiran.Screen);
            // Closing the sheet first, so the next taps go to the wall again.
            kiran.Do("back");
            // Each member taps Like once, and the waits give each like time to reach the server
            // before the sheet is read.
            lakshmi.Do("tap " + On(lakshmi.Screen, "Community survey", "likesLinearLayout"));
            lakshmi.Do("wait 1");
            kiran.Do("tap " + On(kiran.Screen, "Community survey", "likesLinearLayout"));
            kiran.Do("wait 1");
            // The same target is used again because the card keeps its place; the sheet must now
            // count both likes and list both names.
            kiran.Do("longtap " + On(kiran.Screen, "Community survey", "likesLinearLayout"));
            var sheet = kiran.WaitFor("userLikedsCount");
            Assert.Contains("userLikedsCount TextView text=\"2\"", sheet);
            Assert.Contains("userNameTV TextView text=\"Lakshmi Devi\"", sheet);
            Assert.Contains("userNameTV TextView text=\"Kiran\"", sheet);
        }

        [Fact]
        public void AuthorSeesWhoEngagedAndWasReachedAndAVoterSeesTheVotersOfAnOption()
        {
            using var server = new Server();
            using var ravi = Member(server, "9876543210", "Ravi");       // his cards are bound before anyone is reached
            using var lakshmi = Member(server, "9876500001", "Lakshmi");
            // Ticks the first single-choice option of the survey and casts the vote; "You answered
            // this on" shows that the vote was taken.
            lakshmi.Do("tap " + On(lakshmi.Screen, "Community survey", "singlechk"));
            lakshmi.Do("tap " + On(lakshmi.Screen, "Community survey", "BtnCastMyVote"));
            lakshmi.WaitFor("You answered this on");
            // A long tap on the option's progress bar opens the list of that option's voters, with
            // the count in the title.
            lakshmi.Do("longtap " + On(lakshmi.Screen, "Community survey", "progressBar"));
            var voters = lakshmi.WaitFor("Vote Count");
            Assert.Contains("activity: EngagedActivity \"1 Vote Count\"", voters);
            Assert.Contains("userNameTV TextView text=\"Lakshmi Devi\"", voters);

            // A pull on the author's wall, which bound its cards before the member opened
            // anything.
            ravi.Do("scroll swipe_container 0");
            ravi.Do("wait 4");                                           // the new counts reach the rows already bound
            // The member's wall had shown the author's blog and knowledge-game cards, so each now
            // counts one reach. The pattern [^\[]* cannot cross into the next row, so the count
            // must be on the same card as the title.
            Assert.Matches("\"Free health check-up camp\"[^\\[]*blogReachedCount TextView text=\"1\"", ravi.Screen);
            Assert.Matches("\"What is the capital of Andhra Pradesh\\?\"[^\\[]*knowledgeGameReachedCount TextView text=\"1\"", ravi.Screen);
            // On the author's own survey card, Engaged lists the member who voted.
            ravi.Do("tap " + On(ravi.Screen, "Community survey", "LinearEngaged"));
            var engaged = ravi.WaitFor("Engaged Count");
            Assert.Contains("activity: EngagedActivity \"1 Engaged Count\"", engaged);
            Assert.Contains("userNameTV TextView text=\"Lakshmi Devi\"", engaged);
            ravi.Do("back");
            ravi.Do("tap " + On(ravi.Screen, "Community survey", "LinearReached"));
            Assert.Contains("activity: EngagedActivity \"1 Reached Count\"", ravi.WaitFor("Reached Count"));
            Assert.Contains("userNameTV TextView text=\"Lakshmi Devi\"", ravi.Screen);
            ravi.Do("back");
            // Potential reach has no list; the app answers with a toast only.
            ravi.Do("tap " + On(ravi.Screen, "Community survey", "LinearPotential"));
            Assert.Contains("toast: Potential Reach not provided yet", ravi.Screen);
        }

        [Fact]
        public void ARowThatShowedTheAuthorsInsightsShowsNoneForAnotherAuthorsCard()
        {
            using var server = new Server();
            using var meena = new Device(server);
            StartTests.SignIn(meena, server, "9000000001", "Meena");             // the admin of India Network
            meena.WaitFor("blogpostdate");
            // Composes an announcement through the "+" menu: search for the group, tick it, pick
            // the first filtered row, return to the form, title it and post.
            meena.Do("tap imgSave");
            meena.Do("tap linearlayout_announcements");
            meena.Do("tap addGroup");
            meena.Do("tap searchlayout");
            meena.Do("type txtSearchQuestions India Network");
            meena.Do("tap checkBoxGroup");
            meena.Do("item FilterListview 0");
            meena.Do("back");
            meena.Do("tap optionsButtonImage");
            meena.Do("type titleAnnoucement Road closure notice");
            meena.Do("tap PostAnnouncement");
            // Searching the wall for the new post shows its potential-reach count, which the
            // author sees on their own posts.
            Assert.Contains("announcementPotentialCount", meena.Do("type search_src_text Road closure"));
            var other = meena.Do("type search_src_text How to use");            // Ravi's card in the same row
            Assert.Contains("\"How to use the community app\"", other);
            // The row that showed the author's insights is reused for another author's card, and
            // none of those counts may be left on it.
            Assert.DoesNotContain("announcementPotentialCount", other);
        }
    }
}
