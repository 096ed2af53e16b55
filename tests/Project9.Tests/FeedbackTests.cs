/*
 * Checks queries and feedback, with both tests using the one server that the class fixture holds.
 * OpenQueries goes from the home screen through the "+" menu to the queries list and returns that
 * screen. The first test passes a question from a member to an admin and back on three devices in
 * turn. The member's data directory is kept, so the last device restarts on that storage and
 * reaches the app without SignIn. The second test sends feedback from the home pager and finds it
 * again under the "+" menu.
 */
using Xunit;

namespace Project9.Tests
{
    // J24-J25: feedback and queries: a member asks or gives feedback, an admin answers and closes.
    public class FeedbackTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// This server is shared with the other test in this class, so data either test leaves
        /// behind stays there for the other.
        /// </summary>
        readonly Server server;
        public FeedbackTests(ServerFixture f) { server = f.Server; }

        static string OpenQueries(Device phone)
        {
            // imgSave opens the "+" menu of the home screen; the query row in that menu opens the
            // member's queries.
            phone.Do("tap imgSave");
            return phone.Do("tap linearlayout_query");
        }

        [Fact]
        public void MemberAsksAdminAnswersAndClosesAndTheMemberSeesTheAnswer_AnEmptyQuestionIsRefused()
        {
            string data;
            using (var member = new Device(server))
            {
                StartTests.SignIn(member, server, "9876500001", "Lakshmi");
                OpenQueries(member);
                Assert.Contains("activity: AskFeedbackActivity \"Query\"", member.Do("tap ivHomeHeader"));
                // Only spaces are typed, so a blank question must be refused like an empty one.
                member.Do("type edtConversationMessage    ");
                var refused = member.Do("tap btnSendConversationMessage");
                Assert.Contains("error=\"please enter your question\"", refused);
                // A refused question adds nothing to the conversation.
                Assert.Contains("list_messages ListView rows=0", refused);
                member.Do("type edtConversationMessage When is the next ward meeting?");
                member.Do("tap btnSendConversationMessage");
                // A new question is listed with the status that it is waiting on a leader.
                Assert.Contains("txtConversationStatus TextView text=\"When is the next ward meeting? : WaitingOnLeader\"", member.WaitFor("toast: Your question has been sent."));
                Assert.Contains("FeedbackTitle TextView text=\"When is the next ward meeting?\"", member.Do("back"));
                // The directory is read before disposal and used again below, where a new device
                // starts on the same storage.
                data = member.DataDirectory;
            }
            using (var admin = new Device(server))
            {
                StartTests.SignIn(admin, server, "9876543210", "Ravi");
                OpenQueries(admin);
                // The admin's second tab lists the open questions under the asker's full name.
                Assert.Contains("PersonTitle TextView text=\"Lakshmi Devi\"", admin.Do("tap llTab2"));
                // Opens the thread of the first open question, the only one in the list.
                admin.Do("item listview 0");
                admin.Do("type edtConversationMessage On Saturday at 10 AM.");
                admin.Do("tap btnSendConversationMessage");
                Assert.Contains("chat_TxtMessage TextView text=\"On Saturday at 10 AM.\"", admin.Screen);
                // Closing the conversation changes the question's status to answered.
                Assert.Contains("text=\"When is the next ward meeting? : MarkedItHasAnswer\"", admin.Do("tap btnCloseConversation"));
                Assert.Contains("toast: Marked as answered.", admin.Screen);
                // an answered question leaves the admins' list of open questions: it shows its empty layout
                admin.Do("back");
                Assert.Contains("emptylayout RelativeLayout", admin.Do("tap llTab2"));
            }
            // A device started on the member's old storage. Skipping the help slider and waiting
            // lets the app come back signed in.
            using (var again = new Device(server, data))
            {
                again.Do("tap imgSkip");
                again.Do("wait 2");
                // The tick icon marks the answered question in the member's own list.
                Assert.Contains("PendingImage ImageView image=\"tick_icon\"", OpenQueries(again));
                var thread = again.Do("item listview 0");
                Assert.Contains("chat_TxtMessage TextView text=\"When is the next ward meeting?\"", thread);
                Assert.Contains("chat_TxtMessage TextView text=\"On Saturday at 10 AM.\"", thread);
                // A closed thread shows no send button, so the member cannot post into it again.
                Assert.DoesNotContain("btnSendConversationMessage", thread);
            }
        }

        [Fact]
        public void FeedbackAppearsInTheListAndAnEmptyOneIsRefused()
        {
            using var phone = new Device(server);
            StartTests.SignIn(phone, server, "9876500003", "Anita");
            // Page 3 of the home pager holds the feedback list and its add button.
            phone.Do("item HomeViewPagerContainerLayout_Viewpager 3");
            Assert.Contains("activity: AskFeedbackActivity \"Feedback\"", phone.Do("tap btnAddFeedBack"));
            var screen = phone.Do("tap btnSendConversationMessage");
            // Sending with an empty box puts an error on the field and adds no message.
            Assert.Contains("edtConversationMessage EditText hint=\"your feedback\" error=\"please enter your feedback\"", screen);
            Assert.Contains("list_messages ListView rows=0", screen);
            phone.Do("type edtConversationMessage The street lights are off");
            phone.Do("tap btnSendConversationMessage");
            phone.WaitFor("toast: Thank you for your feedback.");
            screen = phone.Do("back");
            // The new feedback is listed with the sender's full profile name.
            Assert.Contains("FeedbackTitle TextView text=\"The street lights are off\"", screen);
            Assert.Contains("PersonTitle TextView text=\"Anita Rao\"", screen);
            // the "+" menu's feedback row lists the same conversation with its sender
            phone.Do("item HomeViewPagerContainerLayout_Viewpager 0");
            phone.Do("tap imgSave");
            screen = phone.Do("tap linearlayout_feedback");
            Assert.Contains("activity: FeedbackActivity \"Feedback\"", screen);
            Assert.Contains("Subject TextView text=\"The street lights are off\"", screen);
            Assert.Contains("txtSenderName TextView text=\"Anita Rao\"", screen);
            // Back from the feedback screen returns to home, from where the queries list is opened
            // again.
            Assert.Contains("activity: HomeActivity", phone.Do("back"));
            OpenQueries(phone);
            Assert.DoesNotContain("toast:", phone.Do("type searchView zzz"));   // no queries of one's own to search
        }
    }
}
