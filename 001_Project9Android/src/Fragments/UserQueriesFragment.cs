/*
 * Runs the tabbed queries screen nested in HomeFragment. A tab click resets all tab highlights and
 * hides the content layouts, then highlights the chosen tab and fills either the questions view or
 * the conversation list. Conversations come from myConversations, filtered by the user's id and,
 * for admins on the second tab, by status; questions come from the questions list, newest first.
 * The conversation list is bound through one FeedbackAdapter that is created on first use and
 * refilled in place afterwards. A tap on a row opens AskFeedbackActivity with that row's record
 * serialized as JSON.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Newtonsoft.Json;
using Project9Android.Activities;
using Project9Android.Adapters;
using Project9Android.LocalDB;
using Project9Android.Util;
using Project9Entities.OperationalEntities;
using Square.Picasso;
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Net;

namespace Project9Android.Fragments
{
    public partial class HomeFragment : BaseFragment
    {
        public partial class UserQueriesFragment : BaseFragment
        {

            #region Data Members

            /// <summary>
            /// This list starts empty; PopulateQueryData filters it but never changes it.
            /// </summary>
            private List<Activity2PersonClientModel> myConversations = new List<Activity2PersonClientModel>();
            /// <summary>
            /// QuestionsTableView reads this list and sorts a copy, leaving this list in its
            /// original order.
            /// </summary>
            public List<Activity2PersonClientModel> questions = new List<Activity2PersonClientModel>();

            /// <summary>
            /// Expects the clicked LinearLayout's Tag to be "tab1", "tab2" or "tab3" in any letter
            /// case. Any other tag leaves all tabs unhighlighted and the three content layouts
            /// hidden.
            /// </summary>
            private void SwitchTabView_Click(object sender, EventArgs e)
            {
                try
                {
                    // Clearing first means only the tab chosen below stays highlighted, whatever
                    // was selected before.
                    this.ClearTabIndicators();
                    string tab = (sender as LinearLayout).Tag.ToString();

                    Animation animation = AnimationUtils.LoadAnimation(Activity, Resource.Animation.slide_left);
                    Animation animation1 = AnimationUtils.LoadAnimation(Activity, Resource.Animation.abc_slide_in_top);

                    // All three content layouts are hidden before the switch, so each case only
                    // has to show its own.
                    this.Activity.FindViewById<LinearLayout>(Resource.Id.myQuestionLayout).Visibility = ViewStates.Gone;

                    this.Activity.FindViewById<LinearLayout>(Resource.Id.conversationFragmentLayout).Visibility = ViewStates.Gone;

                    this.Activity.FindViewById<LinearLayout>(Resource.Id.myConversationLayout).Visibility = ViewStates.Gone;


                    switch (tab.ToLower())
                    {
                        case "tab1":
                            this.Activity.FindViewById<TextView>(Resource.Id.tv_tab1).SetBackgroundColor(Color.ParseColor("#D9195A"));
                            this.Activity.FindViewById<TextView>(Resource.Id.tv_tab1).SetTextColor(Color.ParseColor("#ffffff"));

                            this.Activity.FindViewById<TextView>(Resource.Id.tv_all_questions).SetBackgroundColor(Color.ParseColor("#D9195A"));
                            this.Activity.FindViewById<TextView>(Resource.Id.tv_all_questions).SetTextColor(Color.ParseColor("#ffffff"));

                            this.Activity.FindViewById<LinearLayout>(Resource.Id.conversationListLayout).StartAnimation(animation1);
                            this.Activity.FindViewById<LinearLayout>(Resource.Id.myQuestionLayout).Visibility = ViewStates.Visible;

                            // The no-record panel is shown with the questions message first, and
                            // QuestionsTableView hides it again when there are questions.
                            this.Activity.FindViewById<RelativeLayout>(Resource.Id.rlNoRecordLayout).Visibility = ViewStates.Visible;

                            this.Activity.FindViewById<TextView>(Resource.Id.tvMessageAssign).Text = "No Questions Found...";
                            this.QuestionsTableView();
                            break;
                        case "tab2":
                            this.Activity.FindViewById<TextView>(Resource.Id.tv_tab2).SetBackgroundColor(Color.ParseColor("#D9195A"));
                            this.Activity.FindViewById<TextView>(Resource.Id.tv_tab2).SetTextColor(Color.ParseColor("#ffffff"));

                            this.Activity.FindViewById<LinearLayout>(Resource.Id.conversationListLayout).StartAnimation(animation);
                            this.Activity.FindViewById<LinearLayout>(Resource.Id.conversationFragmentLayout).Visibility = ViewStates.Visible;
                            // Passing a non-empty tab sends admins to other people's unanswered
                            // conversations. A non-admin gets their own conversations, the same as
                            // on the third tab.
                            this.PopulateQueryData("tab2");
                            break;
                        case "tab3":
                            this.Activity.FindViewById<TextView>(Resource.Id.tv_tab3).SetBackgroundColor(Color.ParseColor("#D9195A"));
                            this.Activity.FindViewById<TextView>(Resource.Id.tv_tab3).SetTextColor(Color.ParseColor("#ffffff"));

                            this.Activity.FindViewById<TextView>(Resource.Id.tv_my_conversations).SetBackgroundColor(Color.ParseColor("#D9195A"));
                            this.Activity.FindViewById<TextView>(Resource.Id.tv_my_conversations).SetTextColor(Color.ParseColor("#ffffff"));

                            this.Activity.FindViewById<LinearLayout>(Resource.Id.conversationListLayout).StartAnimation(animation);
                            // The panel is hidden here, and PopulateQueryData shows it again if
                            // the filter finds no conversations.
                            this.Activity.FindViewById<RelativeLayout>(Resource.Id.rlNoRecordLayout).Visibility = ViewStates.Gone;
                            this.Activity.FindViewById<LinearLayout>(Resource.Id.conversationFragmentLayout).Visibility = ViewStates.Visible;
                            this.PopulateQueryData();

                            break;



                    }
                }
                catch (Exception ex)
                {
                    Log.Error("error", ex.Message);
                    Util.ExceptionHandler.Instance.HandleException(ex, Activity);

                }


            }

            /// <summary>
            /// Replaces both the fragment's adapter and the list's adapter with one built from the
            /// locally stored FAQ activities. Later refills through PopulateConverseTableData and
            /// taps through ShowQuries_Click then act on this FAQ adapter.
            /// </summary>
            private void ShowFAQs_Click()
            {
                try
                {
                    List<Activity2PersonClientModel> records = SQLiteDB.Instance.GetActivitiesDataByActionType("FAQ");
                    adapter = new FeedbackAdapter(this.Activity as BaseActivity, records);
                    this.Activity.FindViewById<ListView>(Resource.Id.lvConversations).Adapter = adapter;
                }
                catch (Exception ex)
                {
                    Log.Error("error", ex.Message);
                    Util.ExceptionHandler.Instance.HandleException(ex, Activity);

                }
            }

            /// <summary>
            /// Undoes the selected styling for all five tab labels, setting a white background and
            /// accent text color, the reverse of what SwitchTabView_Click applies to the chosen
            /// tab.
            /// </summary>
            private void ClearTabIndicators()
            {
                try
                {
                    this.Activity.FindViewById<TextView>(Resource.Id.tv_tab1).SetBackgroundColor(Color.ParseColor("#ffffff"));
                    this.Activity.FindViewById<TextView>(Resource.Id.tv_all_questions).SetBackgroundColor(Color.ParseColor("#ffffff"));

                    this.Activity.FindViewById<TextView>(Resource.Id.tv_tab2).SetBackgroundColor(Color.ParseColor("#ffffff"));

                    this.Activity.FindViewById<TextView>(Resource.Id.tv_tab3).SetBackgroundColor(Color.ParseColor("#ffffff"));
                    this.Activity.FindViewById<TextView>(Resource.Id.tv_my_conversations).SetBackgroundColor(Color.ParseColor("#ffffff"));



                    this.Activity.FindViewById<TextView>(Resource.Id.tv_tab1).SetTextColor(Color.ParseColor("#D9195A"));
                    this.Activity.FindViewById<TextView>(Resource.Id.tv_all_questions).SetTextColor(Color.ParseColor("#D9195A"));

                    this.Activity.FindViewById<TextView>(Resource.Id.tv_tab2).SetTextColor(Color.ParseColor("#D9195A"));

                    this.Activity.FindViewById<TextView>(Resource.Id.tv_tab3).SetTextColor(Color.ParseColor("#D9195A"));
                    this.Activity.FindViewById<TextView>(Resource.Id.tv_my_conversations).SetTextColor(Color.ParseColor("#D9195A"));
                }

                catch (Exception ex)
                {
                    Log.Error("error", ex.Message);
                    Util.ExceptionHandler.Instance.HandleException(ex, Activity);

                }
            }

            /// <summary>
            /// The tapped position indexes adapter.Feedbacklist, so this relies on the list view
            /// showing that same adapter, which PopulateConverseTableData ensures by rebinding it
            /// on every refill.
            /// </summary>
            private void ShowQuries_Click(object sender, AdapterView.ItemClickEventArgs e)
            {
                try
                {
                    var feedback = adapter.Feedbacklist[e.Position];
                    // The record travels to the next activity as a JSON string in the "Queries"
                    // extra, with the conversation type set to Query.
                    var query = JsonConvert.SerializeObject(feedback);
                    Intent intent = new Intent(base.Activity, typeof(AskFeedbackActivity));
                    intent.PutExtra("Queries", query);
                    intent.PutExtra("ConverseType", ConverseType.Query.ToString());
                    this.StartActivity(intent);

                }
                catch (Exception ex)
                {
                    Util.ExceptionHandler.Instance.HandleException(ex, Activity);

                }
            }

            private void PopulateQueryData(string tab = "")
            {
                try
                {
                    List<Activity2PersonClientModel> response = new List<Activity2PersonClientModel>();

                    // Admin status comes from the "ISADMIN" preference compared case-insensitively
                    // with "true"; a missing or different value means not an admin.
                    var IsAdmin = !string.IsNullOrEmpty(Utility.GetUserPreference("ISADMIN")) && Utility.GetUserPreference("ISADMIN").ToLower().Equals("true") ? true : false;

                    // For an admin on the second tab, the result keeps conversations created by
                    // someone else that are not marked as answered. For example, with user id 12,
                    // a record created by 12 is dropped, and a record created by 34 stays unless
                    // its Status equals MarkedItHasAnswer.
                    if (!string.IsNullOrEmpty(tab) & IsAdmin)
                    {
                        // Ids are compared as strings: CreatedByPersonId.ToString() must match the
                        // stored "UserUniqueId" text exactly, and the preference is read again for
                        // each record.
                        response = myConversations.Where(m => m.CreatedByPersonId.ToString() != Utility.GetUserPreference("UserUniqueId")
                        && m.Status != ConversationStatusType.MarkedItHasAnswer.ToString()).ToList();


                    }
                    else
                    {
                        // Every other call, including a non-admin on any tab and an admin with no
                        // tab, keeps only the conversations the current user created.
                        response = myConversations.Where(m => m.CreatedByPersonId.ToString() == Utility.GetUserPreference("UserUniqueId")).ToList();


                    }
                    // An empty result only makes the no-record panel visible; the list adapter is
                    // not touched.
                    if (response == null || response.Count <= 0)
                    {
                        rootView.FindViewById<RelativeLayout>(Resource.Id.rlNoRecordLayout).Visibility = ViewStates.Visible;


                    }
                    else
                    {
                        rootView.FindViewById<RelativeLayout>(Resource.Id.rlNoRecordLayout).Visibility = ViewStates.Gone;
                        this.PopulateConverseTableData(response);
                    }
                }
                catch (Exception ex)
                {
                    Util.ExceptionHandler.Instance.HandleException(ex, Activity);

                }

            }

            public void QuestionsTableView()
            {
                try
                {
                    if (this.questions != null && this.questions.Count > 0)
                    {
                        List<Activity2PersonClientModel> response = new List<Activity2PersonClientModel>();

                        // Sorted newest first by CreatedDateTime into a new list.
                        response = questions.OrderByDescending(m => m.CreatedDateTime).ToList();

                        this.Activity.FindViewById<RelativeLayout>(Resource.Id.rlNoRecordLayout).Visibility = ViewStates.Gone;
                        this.PopulateQuestionTableData(response);

                    }
                    else
                    {
                        this.Activity.FindViewById<RelativeLayout>(Resource.Id.rlNoRecordLayout).Visibility = ViewStates.Visible;
                    }
                }
                catch (Exception ex)
                {
                    Util.ExceptionHandler.Instance.HandleException(ex, Activity);

                }
            }

            private void PopulateConverseTableData(List<Activity2PersonClientModel> data)
            {
                try
                {
                    // The first call creates the adapter from data and binds it; later calls keep
                    // the same adapter and swap its contents.
                    if (this.adapter == null)
                    {
                        this.adapter = new FeedbackAdapter(this.Activity as BaseActivity, data);
                        this.rootView.FindViewById<ListView>(Resource.Id.lvConversations).Adapter = adapter;
                    }
                    else
                    {
                        // The adapter is set on the list view again on every refill, so the list
                        // shows this adapter even if the list view was last given another one.
                        this.rootView.FindViewById<ListView>(Resource.Id.lvConversations).Adapter = adapter;
                        // Clearing and refilling the adapter's own list, then notifying, updates
                        // the rows in place, so ShowQuries_Click keeps indexing the list that is
                        // on screen.
                        this.adapter.Feedbacklist.Clear();
                        this.adapter.Feedbacklist.AddRange(data);
                        this.adapter.NotifyDataSetChanged();
                    }
                }
                catch (Exception ex)
                {
                    Util.ExceptionHandler.Instance.HandleException(ex, base.Activity);
                }
            }

            private void PopulateQuestionTableData(List<Activity2PersonClientModel> data)
            {

            }
            #endregion
        }
    }
}
