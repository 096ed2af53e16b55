/*
 * Drives members' phones against a fresh Server in each test to cast survey and event answers from
 * the wall, then checks the counts shown or stored. Next moves from one indexed control id to the
 * one after it, and Shows matches an option name followed by its vote text. The event test reads
 * the member device's own SQLite database for the stored count of each option.
 */
using System.IO;
using System.Linq;
using Project9Entities.Entities;
using SQLite;
using Xunit;
using static Project9.Tests.EngageTests;

namespace Project9.Tests
{
    // J9-J10: answering a survey on the wall and its results board; replying to an event.
    public class VoteTests
    {
        /// <summary>
        /// Adds one to the number after '#': "singlechk#4" becomes "singlechk#5", the control just
        /// after it. An id without '#' throws.
        /// </summary>
        static string Next(string idk) => idk.Split('#')[0] + "#" + (int.Parse(idk.Split('#')[1]) + 1);

        /// <summary>
        /// \s+ allows only whitespace between the name and the count, so the count must belong to
        /// that option.
        /// </summary>
        static void Shows(string screen, string option, string votes) =>
            Assert.Matches("txt_option_name TextView text=\"" + option + "\"\\s+txt_option_votes TextView text=\"" + votes + "\"", screen);

        [Fact]
        public void TwoMembersAnswerTheSurveyAndBothSeeTheCounts()
        {
            using var server = new Server();
            using var lakshmi = Member(server, "9876500001", "Lakshmi");
            // Voting with nothing selected is refused with a toast.
            Assert.Contains("toast: please select atleast one answer", lakshmi.Do("tap " + On(lakshmi.Screen, "Community survey", "BtnCastMyVote")));
            lakshmi.Do("tap " + On(lakshmi.Screen, "Community survey", "singlechk"));
            lakshmi.Do("tap " + On(lakshmi.Screen, "Community survey", "BtnCastMyVote"));
            Assert.Contains("toast: Thank you for voting.", lakshmi.WaitFor("Thank you for voting."));
            Assert.Contains("You answered this on", lakshmi.Screen);
            Shows(lakshmi.Screen, "Roads", "1 of 1 votes");

            using var kiran = Member(server, "9876500101", "Kiran");
            // The second member picks the next option, so each of the two options then holds one
            // of two votes.
            kiran.Do("tap " + Next(On(kiran.Screen, "Community survey", "singlechk")));
            kiran.Do("tap " + On(kiran.Screen, "Community survey", "BtnCastMyVote"));
            kiran.WaitFor("Thank you for voting.");
            Shows(kiran.Screen, "Roads", "1 of 2 votes");
            Shows(kiran.Screen, "Parks", "1 of 2 votes");

            // Pulling the wall refreshes the first member's screen, and the wait holds until the
            // new total shows.
            lakshmi.Do("scroll swipe_container 0");
            lakshmi.WaitFor("1 of 2 votes");
            Shows(lakshmi.Screen, "Roads", "1 of 2 votes");
            Shows(lakshmi.Screen, "Parks", "1 of 2 votes");
            Shows(lakshmi.Screen, "Street lights", "0 of 2 votes");
        }

        [Fact]
        public void SeveralAnswersOfAMultipleChoiceQuestionAreAllCounted()
        {
            using var server = new Server();
            using var lakshmi = Member(server, "9876500001", "Lakshmi");
            var drains = On(lakshmi.Screen, "Ward priorities", "multiplechk");
            lakshmi.Do("tap " + drains);
            // Two adjacent checkboxes are both ticked before a single vote is cast.
            lakshmi.Do("tap " + Next(drains));
            lakshmi.Do("tap " + On(lakshmi.Screen, "Ward priorities", "BtnCastMyVote"));
            lakshmi.WaitFor("Thank you for voting.");
            lakshmi.Do("scroll swipe_container 0");
            lakshmi.Do("wait 4");
            // One voter with two answers produces a total of 2, so the total counts answers, not
            // voters.
            Shows(lakshmi.Screen, "Drains", "1 of 2 votes");
            Shows(lakshmi.Screen, "Footpaths", "1 of 2 votes");
            Shows(lakshmi.Screen, "Bus shelters", "0 of 2 votes");
        }

        [Fact]
        public void EventRepliesAreCountedOncePerPersonAndAnAnsweredEventTakesNoSecondReply()
        {
            using var server = new Server();
            using var lakshmi = Member(server, "9876500001", "Lakshmi");
            lakshmi.Do("tap " + On(lakshmi.Screen, "Ward meeting", "linearLayout2"));
            Assert.Contains("toast: Thank you for voting.", lakshmi.WaitFor("Thank you for voting."));
            Assert.Contains("AnsweredOn TextView text=\"You answered this on", lakshmi.Screen);
            lakshmi.Do("tap " + On(lakshmi.Screen, "Ward meeting", "linearLayout3"));
            // The second reply from the same member produces no toast within two seconds.
            Assert.DoesNotContain("toast:", lakshmi.Do("wait 2"));

            using var kiran = Member(server, "9876500101", "Kiran");
            kiran.Do("tap " + On(kiran.Screen, "Ward meeting", "linearLayout1"));
            kiran.WaitFor("Thank you for voting.");
            kiran.Do("scroll swipe_container 0");
            kiran.Do("wait 4");
            // Reads the counts from the member's own database file instead of the screen.
            var db = new SQLiteConnection(Path.Combine(kiran.DataDirectory, "Documents", "Project9DB.db"));
            // The title is bound as a parameter, and the join keeps only the options of that
            // activity.
            var counts = db.Query<OptionModel>("select o.Name, o.TotalVotesCount from OptionModel o join Activity2PersonClientModel a on a.Id = o.ActivityId where a.RelevantDataTitle = ?", "Ward meeting")
                .ToDictionary(o => o.Name, o => o.TotalVotesCount);
            // The connection is closed before the asserts, so a failing assert leaves no open
            // handle.
            db.Close();
            // One accept from the second member and one tentative from the first; the first
            // member's later tap is not counted, so decline stays 0.
            Assert.Equal(1, counts["accept"]);
            Assert.Equal(1, counts["tentative"]);
            Assert.Equal(0, counts["decline"]);
        }
    }
}
