/*
 * Drives the profile screen's settings dialogs, sends profile create-or-update requests, and hosts
 * the feedback and user-query list fragments. The preferences, address and privacy dialogs are
 * each built once on first use and then reused, while fonts, a transparent background and a
 * centered wrap-content window are reapplied every time one opens. A profile update is queued on a
 * thread-pool thread, which subscribes the reply handlers and then hops back to the UI thread to
 * attach any image bytes and send the request. Its outcome arrives later through the socket and
 * connection events, not through a return value. The two list fragments read activity rows from
 * the local SQLite store and reload them on resume, and the user-query fragment also consumes
 * pending messages left as JSON in user preferences.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Graphics.Drawables;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using Java.Util;
using Newtonsoft.Json;
using PCLServiceLib;
using Project9Android.Activities;
using Project9Android.Adapters;
using Project9Android.LocalDB;
using Project9Android.Util;
using Project9Entities.Entities;
using Project9Entities.Exceptions;
using Project9Entities.Helpers;
using Project9Entities.OperationalEntities;
using Square.Picasso;
using System;
using System.Collections.Generic;
using System.Linq;
using Message = Project9Entities.Entities.Message;

namespace Project9Android.Fragments
{
    public partial class HomeFragment : BaseFragment
    {
        public partial class ProfileFragment : BaseFragment, DatePickerDialog.IOnDateSetListener
        {
            /// <summary>
            /// Starts as the device's local time (DateTime.Now, not UTC) at the moment this
            /// fragment object is constructed.
            /// </summary>
            private System.DateTime date = DateTime.Now;

            private bool isMale = true;
            /// <summary>
            /// Creates the dialog only when the field is null, so the window feature and content
            /// view are set once and the same dialog, with whatever its views held before, is shown
            /// again on later calls. Unlike the address and privacy dialogs, this one does not set
            /// cancel-on-touch-outside.
            /// </summary>
            private void OpenPreferencesSettingsDialog()
            {
                try
                {
                    if (preferencesDialog == null)
                    {
                        preferencesDialog = new Dialog(Activity);
                        // Android requires RequestWindowFeature before SetContentView; in the
                        // other order it throws because the content has already been added.
                        preferencesDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
                        preferencesDialog.SetCancelable(true);
                        preferencesDialog.SetContentView(Resource.Layout.dialog_preferences_setting);
                    }
                    Utility.SetTypeFaceRobotoLight(Activity, preferencesDialog.FindViewById<TextView>(Resource.Id.noText), string.Empty);
                    Utility.SetTypeFaceRobotoLight(Activity, preferencesDialog.FindViewById<TextView>(Resource.Id.yesText), string.Empty);
                    // A transparent window background removes the default dialog frame, so only
                    // the layout's own drawing shows around its content.
                    preferencesDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                    var lp = preferencesDialog.Window;
                    // WrapContent sizes the window to the inflated layout instead of the default
                    // dialog width, and the gravity keeps it centered on screen.
                    lp.SetLayout(WindowManagerLayoutParams.WrapContent, WindowManagerLayoutParams.WrapContent);
                    lp.SetGravity(GravityFlags.Center);
                    preferencesDialog.Show();
                }
                catch (Exception ex)
                {
                    // Any failure while building, styling or showing ends here, and the dialog is
                    // left unshown.
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Same lazy create-once pattern as the preferences dialog, but this dialog also closes
            /// on a touch outside it. The company, address and location label views get the light
            /// font on every opening.
            /// </summary>
            private void OpenAddressDialog()
            {
                try
                {
                    if (addressDialog == null)
                    {
                        addressDialog = new Dialog(Activity);
                        addressDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
                        addressDialog.SetCancelable(true);
                        addressDialog.SetCanceledOnTouchOutside(true);
                        addressDialog.SetContentView(Resource.Layout.dialog_add_address);
                    }
                    Utility.SetTypeFaceRobotoLight(Activity, addressDialog.FindViewById<TextView>(Resource.Id.Save), string.Empty);
                    Utility.SetTypeFaceRobotoLight(Activity, addressDialog.FindViewById<TextView>(Resource.Id.addressTitle), string.Empty);
                    Utility.SetTypeFaceRobotoLight(Activity, addressDialog.FindViewById<EditText>(Resource.Id.etCompanyName), string.Empty);
                    Utility.SetTypeFaceRobotoLight(Activity, addressDialog.FindViewById<EditText>(Resource.Id.etAddress), string.Empty);
                    Utility.SetTypeFaceRobotoLight(Activity, addressDialog.FindViewById<TextView>(Resource.Id.cityLabel), string.Empty);
                    Utility.SetTypeFaceRobotoLight(Activity, addressDialog.FindViewById<TextView>(Resource.Id.stateLable), string.Empty);
                    Utility.SetTypeFaceRobotoLight(Activity, addressDialog.FindViewById<TextView>(Resource.Id.countryLabel), string.Empty);
                    addressDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                    var lp = addressDialog.Window;
                    lp.SetLayout(WindowManagerLayoutParams.WrapContent, WindowManagerLayoutParams.WrapContent);
                    lp.SetGravity(GravityFlags.Center);
                    addressDialog.Show();
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Maps a privacy switch to its status label by the switch's Tag: checked writes
            /// "everyone" and unchecked writes "nobody". For example, turning off the switch tagged
            /// "phoneprivacy" sets the phone status text to "nobody". A Tag matching none of the
            /// three cases changes nothing.
            /// </summary>
            private void Switch1_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
            {
                try
                {
                    Switch s = sender as Switch;
                    // The Tag match is exact and case-sensitive. A sender that is not a Switch, or
                    // a switch with no Tag, raises a NullReferenceException that lands in the
                    // catch block.
                    switch (s.Tag.ToString())
                    {
                        case "profilephoto":
                            if (e.IsChecked)
                            {
                                privacyDialog.FindViewById<TextView>(Resource.Id.profilephotoprivacyocus_status).Text = "everyone";
                            }
                            else
                            {
                                privacyDialog.FindViewById<TextView>(Resource.Id.profilephotoprivacyocus_status).Text = "nobody";
                            }
                            break;
                        case "phoneprivacy":
                            if (e.IsChecked)
                            {
                                privacyDialog.FindViewById<TextView>(Resource.Id.phonenumberprivacyocus_status).Text = "everyone";
                            }
                            else
                            {
                                privacyDialog.FindViewById<TextView>(Resource.Id.phonenumberprivacyocus_status).Text = "nobody";
                            }
                            break;
                        case "mailprivacy":
                            if (e.IsChecked)
                            {
                                privacyDialog.FindViewById<TextView>(Resource.Id.emailprivacyocus_status).Text = "everyone";
                            }
                            else
                            {
                                privacyDialog.FindViewById<TextView>(Resource.Id.emailprivacyocus_status).Text = "nobody";
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Built once like the other dialogs and reused, so status texts written by
            /// Switch1_CheckedChange stay in place between openings. The profile photo title gets
            /// the regular font, while every other label and status gets the light one.
            /// </summary>
            private void OpenPrivacySettingsDialog()
            {
                try
                {
                    if (privacyDialog == null)
                    {
                        privacyDialog = new Dialog(Activity);
                        privacyDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
                        privacyDialog.SetCancelable(true);
                        privacyDialog.SetCanceledOnTouchOutside(true);
                        privacyDialog.SetContentView(Resource.Layout.dialog_privacy_settings);
                    }
                    Utility.SetTypeFaceRobotoRegular(Activity, privacyDialog.FindViewById<TextView>(Resource.Id.profilePhotoTitle));
                    Utility.SetTypeFaceRobotoLight(Activity, privacyDialog.FindViewById<TextView>(Resource.Id.profilePhotoText), string.Empty);
                    Utility.SetTypeFaceRobotoLight(Activity, privacyDialog.FindViewById<TextView>(Resource.Id.profilephotoprivacyocus_status), string.Empty);
                    Utility.SetTypeFaceRobotoLight(Activity, privacyDialog.FindViewById<TextView>(Resource.Id.PhoneNumber), string.Empty);
                    Utility.SetTypeFaceRobotoLight(Activity, privacyDialog.FindViewById<TextView>(Resource.Id.phonenumberprivacyocus_status), string.Empty);
                    Utility.SetTypeFaceRobotoLight(Activity, privacyDialog.FindViewById<TextView>(Resource.Id.Mail), string.Empty);
                    Utility.SetTypeFaceRobotoLight(Activity, privacyDialog.FindViewById<TextView>(Resource.Id.emailprivacyocus_status), string.Empty);
                    privacyDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                    var lp = privacyDialog.Window;
                    lp.SetLayout(WindowManagerLayoutParams.WrapContent, WindowManagerLayoutParams.WrapContent);
                    lp.SetGravity(GravityFlags.Center);
                    privacyDialog.Show();
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Builds a "latitude,longitude" string from the current location and hands it to
            /// GetUserCurrentAddress. With no location available, it shows the GPS-off dialog
            /// instead.
            /// </summary>
            private void TakeCurrentAddres_Click(Object sender, EventArgs e)
            {
                try
                {
                    if (BaseActivity.CurrentLoc != null)
                    {
                        // The invariant culture always writes '.' as the decimal mark. So 12.97
                        // and 77.59 become "12.97,77.59" even on a device whose locale uses ','
                        // for decimals, where the default formatting would produce the unparseable
                        // "12,97,77,59".
                        GetUserCurrentAddress(CurrentLoc.Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + CurrentLoc.Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        ShowGpsOffDialog();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("ERROR", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Sends the profile asynchronously in two hops. A thread-pool work item registers the
            /// reply handler, then posts to the UI thread, which attaches the image, shows a toast,
            /// sends the request and registers the error-or-close handler. The result is reported
            /// by CreateOrUpdatePersonResponse or CreateOrUpdatePersonErrorOrCloseResponse when the
            /// server answers.
            /// </summary>
            private void CreateOrUpdatePerson(PeopleHelperModel submissionHelper, Action responseAction)
            {
                try
                {
                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback((t) =>
                    {
                        try
                        {
                            // Register the Server reponse method to the Web Service raised event
                            VALSAVANSocketManager.OnCreateOrUpdatePersonResponse -= CreateOrUpdatePersonResponse;
                            // Removing before adding stops repeated profile updates from stacking
                            // extra subscriptions of this handler, which would process one reply
                            // more than once.
                            VALSAVANSocketManager.OnCreateOrUpdatePersonResponse += CreateOrUpdatePersonResponse;

                            Activity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    // ImageBinaries is overwritten only when image bytes exist.
                                    // With no new image, any value the caller already put on the
                                    // helper is sent unchanged.
                                    if (imageBytes != null)
                                    {
                                        submissionHelper.ImageBinaries = imageBytes;
                                    }

                                    // This toast only tells that the request is being sent; the
                                    // result is reported when the reply arrives.
                                    Toast.MakeText(Activity, "Updating your profile...", ToastLength.Long).Show();

                                    // The call is not awaited. The outcome comes back only through
                                    // the events registered around it.
                                    Utility.MainConnection.CreateOrUpdatePersonAsync(submissionHelper);

                                    // The same remove-then-add guard as the reply handler, here
                                    // for connection errors or closes during the request.
                                    Utility.MainConnection.OnErrorOrCloseResponse -= CreateOrUpdatePersonErrorOrCloseResponse;
                                    Utility.MainConnection.OnErrorOrCloseResponse += CreateOrUpdatePersonErrorOrCloseResponse;
                                }
                                catch (Exception ex)
                                {
                                    Activity.RunOnUiThread(() =>
                                    {
                                        ExceptionHandler.Instance.HandleException(ex, Activity);
                                        Utility.DismissProgressDialogWithOutHeader();
                                        Utility.ShowGlobalException(Activity);
                                    });
                                }
                                // Runs after the try and its catch, so the progress dialog is
                                // dismissed as soon as the send has been attempted, before any
                                // reply arrives.
                                Utility.DismissProgressDialogWithOutHeader();
                            });
                        }
                        catch (BadRequestException br)
                        {
                            // The typed catches only see exceptions thrown on the pool thread
                            // itself. Code inside the posted UI lambda runs later and is covered
                            // by its own try. Every catch dismisses the progress dialog on the UI
                            // thread: bad requests also show a toast, forbidden and token failures
                            // show their own messages, and the general case shows the global
                            // error.
                            Activity.RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();

                                Toast.MakeText(Activity, "Bad/Invalid request to server, please check all the parameters.", ToastLength.Long).Show();
                                ExceptionHandler.Instance.HandleException(br, Activity);
                            });
                        }
                        catch (ForbiddenException fe)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                Utility.ShowForbiddenException(Activity);
                                ExceptionHandler.Instance.HandleException(fe, Activity);
                            });
                        }
                        catch (TokenException te)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                Utility.ShowInvalidTokenException(Activity);
                                ExceptionHandler.Instance.HandleException(te, Activity);
                            });
                        }
                        catch (NoDataFoundException no)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                ExceptionHandler.Instance.HandleException(no, Activity);
                                Utility.DismissProgressDialogWithOutHeader();
                            });
                        }
                        catch (InternalCommunicationException ic)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                ExceptionHandler.Instance.HandleException(ic, Activity);
                                Utility.DismissProgressDialogWithOutHeader();
                            });
                        }
                        catch (ConnectivityException ce)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                Log.Error("YUVA KERATALU", ce.Message);
                                ExceptionHandler.Instance.HandleException(ce, Activity);
                                Utility.DismissProgressDialogWithOutHeader();
                            });
                        }
                        catch (Exception ex)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                                Utility.DismissProgressDialogWithOutHeader();
                                Utility.ShowGlobalException(Activity);
                            });
                        }
                    }));
                }
                catch (Exception ex)
                {
                    // Covers only a failure to queue the work item, which happens on the calling
                    // thread; that is why no RunOnUiThread wrapper is used here.
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                    Utility.DismissProgressDialogWithOutHeader();
                }
            }

            /// <summary>
            /// Android recreates fragments through a public parameterless constructor when
            /// restoring state, so this constructor must stay.
            /// </summary>
            public ProfileFragment()
            {
            }
        }

        /// <summary>
        /// Lists feedback entries stored locally under the action type "Feedback" and reloads them
        /// on every resume. The add button opens AskFeedbackActivity with no extras, while tapping
        /// a row opens it with that row serialized as JSON.
        /// </summary>
        public class FeedbackFragment : BaseFragment
        {
            /// <summary>
            /// Created on the first non-empty load in ShowFAQs_Click and reused afterwards;
            /// ShowFeedbacks_Click indexes into its list.
            /// </summary>
            private FeedbackAdapter adapter;
            private AskQueryAdapter queryadapter;
            private List<Message> messageList;

            /// <summary>
            /// Inflates without attaching (false), because the fragment manager attaches the
            /// returned view itself. If inflation throws, null is returned and the fragment has no
            /// view.
            /// </summary>
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                View root = null;
                try
                {

                    root = inflater.Inflate(Resource.Layout.layout_feedback, container, false);

                }
                catch (Exception e)
                {
                    Android.Util.Log.Error("error", e.Message);
                    ExceptionHandler.Instance.HandleException(e, Activity);
                }
                return root;
            }


            /// <summary>
            /// Views are found through Activity.FindViewById rather than the fragment's root, so
            /// they must already be part of the activity's hierarchy at this point.
            /// </summary>
            public override void OnActivityCreated(Bundle p0)
            {
                try
                {
                    base.OnActivityCreated(p0);

                    Activity.FindViewById<ImageView>(Resource.Id.btnAddFeedBack).Click+=(a,e) => 
                    {
                        
                        Intent intent = new Intent(Activity, typeof(AskFeedbackActivity));
                        StartActivity(intent);
                    };

                    // Hidden here, and OnResume then decides from the stored data whether it
                    // should appear.
                    Activity.FindViewById<RelativeLayout>(Resource.Id.faqsProblemLayout).Visibility = ViewStates.Gone;

                    Activity.FindViewById<ListView>(Resource.Id.feedbackList).ItemClick += ShowFeedbacks_Click;
                    Utility.SetTypeFaceRobotoLight(Activity, Activity.FindViewById<TextView>(Resource.Id.feedbackTextView));
                }
                catch (Exception ex)
                {
                    Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Handles three cases. The first non-empty load creates the adapter and binds it to
            /// the list, and a later non-empty load swaps in the new list and notifies the adapter.
            /// A null or empty result shows the problems layout and leaves the adapter as it was.
            /// </summary>
            private void ShowFAQs_Click()
            {
                try
                {
                    List<Activity2PersonClientModel> feedlist = SQLiteDB.Instance.GetActivitiesDataByActionType("Feedback");

                    if (adapter == null && feedlist != null && feedlist.Count > 0)
                    {
                        adapter = new FeedbackAdapter(Activity as BaseActivity, feedlist) { };
                        Activity.FindViewById<ListView>(Resource.Id.feedbackList).Adapter = adapter;
                        Activity.FindViewById<RelativeLayout>(Resource.Id.faqsProblemLayout).Visibility = ViewStates.Gone;
                    }
                    else if (adapter != null && feedlist != null && feedlist.Count > 0)
                    {
                        adapter.Feedbacklist = feedlist;
                        adapter.NotifyDataSetChanged();
                    }

                    //ShowProblemsLayout
                    if (feedlist == null || feedlist.Count <= 0)
                    {
                        Activity.FindViewById<RelativeLayout>(Resource.Id.faqsProblemLayout).Visibility = ViewStates.Visible;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

           

            /// <summary>
            /// Reloading on each resume makes feedback saved in AskFeedbackActivity appear once the
            /// user comes back to this screen.
            /// </summary>
            public override void OnResume()
            {
                base.OnResume(); 
                try
                {
                    ShowFAQs_Click();
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }

            }



            /// <summary>
            /// Uses the tapped position to index the adapter's current list, serializes that
            /// Activity2PersonClientModel with Json.NET, and passes it as the "Queries" extra.
            /// </summary>
            private void ShowFeedbacks_Click(object sender, AdapterView.ItemClickEventArgs e)
            {
                try
                {
                    var activityObj = adapter.Feedbacklist[e.Position];

                    var data = JsonConvert.SerializeObject(activityObj);

                    Intent intent = new Intent(Activity, typeof(AskFeedbackActivity));
                    intent.PutExtra("Queries", data);
                    Activity.FindViewById<RelativeLayout>(Resource.Id.faqsProblemLayout).Visibility = ViewStates.Gone;
                    StartActivity(intent);

                }
                catch (Exception ex)
                {

                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }
        }

        public partial class UserQueriesFragment : BaseFragment
        {
            private FeedbackAdapter adapter;
            private AskQueryAdapter queryadapter;
            /// <summary>
            /// Inflated from the load-more layout in OnActivityCreated, with no parent.
            /// </summary>
            private View footerView;
            private View rootView;
            private List<Message> messageList;

            /// <summary>
            /// Keeps the inflated view in rootView, so later lookups in this fragment are scoped to
            /// its own views rather than the whole activity. If inflation throws, whatever rootView
            /// already held is returned.
            /// </summary>
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                try
                {
                    rootView = inflater.Inflate(Resource.Layout.layout_userquestions, container, false);

                }
                catch (Exception e)
                {
                    Android.Util.Log.Error("error", e.Message);
                    ExceptionHandler.Instance.HandleException(e, Activity);
                }
                return rootView;
            }


            /// <summary>
            /// The base call sits outside the try, so a failure there is not handled by this
            /// method's catch block.
            /// </summary>
            public override void OnActivityCreated(Bundle savedInstanceState)
            {
                
                base.OnActivityCreated(savedInstanceState);

                try
                {
                   

                    // All five tab and indicator areas share one click handler.
                    rootView.FindViewById<LinearLayout>(Resource.Id.MyQuestionsTab).Click += SwitchTabView_Click;
                    rootView.FindViewById<LinearLayout>(Resource.Id.QueryPostIndicatorOnLeft).Click += SwitchTabView_Click;
                    rootView.FindViewById<LinearLayout>(Resource.Id.FAQsTab).Click += SwitchTabView_Click;
                    rootView.FindViewById<LinearLayout>(Resource.Id.AskTab).Click += SwitchTabView_Click;
                    rootView.FindViewById<LinearLayout>(Resource.Id.QueryPostIndicatorOnRight).Click += SwitchTabView_Click;

                    // Inflating with a null parent and attachToRoot false means the footer's root
                    // layout parameters are not applied until it is added to a list.
                    footerView = (Activity.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(Resource.Layout.dialog_activity_list_loadmore, null, false);

                    var swipe = rootView.FindViewById<SwipeRefreshLayout>(Resource.Id.swiperefreshfqs);

                    // SwipeRefreshLayout cycles through the given colors; four identical entries
                    // keep the spinner a single color.
                    swipe.SetColorSchemeResources(new [] { Resource.Color.YelloTextColor, Resource.Color.YelloTextColor, Resource.Color.YelloTextColor, Resource.Color.YelloTextColor });
                    // Pull-to-refresh only clears the spinner at once; no data is reloaded here.
                    swipe.Refresh += (sender, e) =>
                    {
                        swipe.Refreshing = false;
                    };



                    // myConversations is replaced with stored Question rows, while FAQ rows are
                    // appended to questions with AddRange, so questions must already be non-null.
                    myConversations = SQLiteDB.Instance.GetActivitiesDataByActionType(ActivityType.Question.ToString());
                    questions.AddRange(SQLiteDB.Instance.GetActivitiesDataByActionType(ActivityType.FAQ.ToString()));
                    // The "ISADMIN" preference is compared to "true" case-insensitively. "True" or
                    // "TRUE" means admin, while a missing value, "1" or "yes" does not. Admins see
                    // the query-answering layout and everyone else sees the ask layout.
                    var isAdmin = !string.IsNullOrEmpty(Utility.GetUserPreference("ISADMIN")) && Utility.GetUserPreference("ISADMIN").ToLower().Equals("true");
                    if (isAdmin)
                    {
                        rootView.FindViewById<LinearLayout>(Resource.Id.AskQueriesLayout).Visibility = ViewStates.Visible;
                        rootView.FindViewById<LinearLayout>(Resource.Id.AskLayout).Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        rootView.FindViewById<LinearLayout>(Resource.Id.AskQueriesLayout).Visibility = ViewStates.Gone;
                        rootView.FindViewById<LinearLayout>(Resource.Id.AskLayout).Visibility = ViewStates.Visible;
                    }

                    rootView.FindViewById<ListView>(Resource.Id.queriesList).ItemClick += ShowQuries_Click;
                    Utility.SetTypeFacePoppinsLight(Activity, rootView.FindViewById<TextView>(Resource.Id.MyQuestionsText));
                    Utility.SetTypeFacePoppinsLight(Activity, rootView.FindViewById<TextView>(Resource.Id.AskText));
                    Utility.SetTypeFacePoppinsLight(Activity, rootView.FindViewById<TextView>(Resource.Id.textViewMyQuestions));
                    Utility.SetTypeFacePoppinsLight(Activity, rootView.FindViewById<TextView>(Resource.Id.textViewFAQs));
                    Utility.SetTypeFacePoppinsLight(Activity, rootView.FindViewById<TextView>(Resource.Id.textViewAsk));
                    Utility.SetTypeFacePoppinsLight(Activity, rootView.FindViewById<TextView>(Resource.Id.feedbackTextView));

                    QuestionsTableView();
                }
                catch (Exception ex)
                {
                    // Dismisses any progress dialog still open so a setup failure does not leave
                    // the screen blocked.
                    Utility.DismissProgressDialogWithOutHeader();
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }

            }

            /// <summary>
            /// Filters myConversations by a case-insensitive substring match on RelevantDataTitle.
            /// For example, "fee" matches "Feedback form". An empty search box or no matches both
            /// end with a single placeholder row titled "No matches found".
            /// </summary>
            private void SearchQuestionAndAnswers(object sender, Android.Widget.SearchView.QueryTextChangeEventArgs e)
            {
                try
                {
                    if (myConversations != null)
                    {
                        var searchPlate = rootView.FindViewById<SearchView>(Resource.Id.serachView1);
                        // The SearchView's inner text field has no public id. It is looked up by
                        // its framework resource name, with type and package left null because the
                        // name string already carries them.
                        int id = searchPlate.Context.Resources.GetIdentifier("android:id/search_src_text", null, null);
                        EditText searchPlateView = (EditText)searchPlate.FindViewById(id);

                        List<Activity2PersonClientModel> qt = new List<Activity2PersonClientModel>();
                        if (!string.IsNullOrEmpty(searchPlateView.Text))
                            qt = myConversations.Where(m => m.RelevantDataTitle.ToLower().Contains(searchPlateView.Text.ToLower())).ToList();

                        if (qt == null || qt.Count == 0)
                        {
                            Activity2PersonClientModel noQuery = new Activity2PersonClientModel() { RelevantDataTitle = "No matches found" };
                            qt = new List<Activity2PersonClientModel>();
                            qt.Add(noQuery);
                        }

                        adapter.Feedbacklist = qt;
                        adapter.NotifyDataSetChanged();
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// On every resume this reloads stored questions, then takes any pending messages saved
            /// as JSON under "AskQueryData". The first time it creates the query adapter; later it
            /// appends to the adapter's existing messages. It finally calls PopulateQueryData with
            /// an empty string.
            /// </summary>
            public override void OnResume()
            {
                base.OnResume();
                try
                {
                    myConversations = SQLiteDB.Instance.GetActivitiesDataByActionType(ActivityType.Question.ToString());

                    var data = Utility.GetUserPreference("AskQueryData");

                    if (!string.IsNullOrEmpty(data))
                    {
                        messageList = JsonConvert.DeserializeObject<List<Message>>(data);

                        if (queryadapter == null)
                        {
                            queryadapter = new AskQueryAdapter(Activity as BaseActivity, messageList);
                            rootView.FindViewById<ListView>(Resource.Id.askQueriesList).Adapter = queryadapter;
                        }
                        else
                        {
                            // New messages go after those already shown, so earlier ones stay in
                            // the list.
                            queryadapter.ListOfMessages.AddRange(messageList);
                            queryadapter.NotifyDataSetChanged();
                        }

                        // Clearing the preference after use stops the next resume from appending
                        // the same messages again. A null or empty value both fail the
                        // IsNullOrEmpty check above.
                        Utility.SetUserPreference("AskQueryData", null);
                    }

                    PopulateQueryData("");
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }
        }
    }
}
