/*
 * Filters, pages and refreshes the home wall feed, and drives the admin "add new" menu.
 * SortUserDateModelList narrows a list of wall items to one filter tab and orders it newest first.
 * GetActivity2PersonClientDataFromSQLite replaces the local table with allWallDataInfo and reads
 * back the first page. ListView_Scroll asks for the next page when the list reaches its end.
 * OpenFileDialogue builds a cached menu dialog whose rows launch creation screens through
 * Adminselect_Click or open the store page through Rateus. ReloadEngagedData writes one updated
 * counter back into HomeWallActivity2PersonsData and the adapter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using ZXing.Mobile;
using Project9Entities.OperationalEntities;
using Project9Entities;
using Newtonsoft.Json;

using Square.Picasso;
using Project9Entities.Helpers;
using Project9Android.Util;
using Project9Android.Adapters;
using Project9Android.LocalDB;
using Project9Android.Activities;
using Android.Graphics;
using File = Java.IO.File;
using FileStream = Java.IO.FileStream;
using ByteArrayOutputStream = Java.IO.ByteArrayOutputStream;
using Android.Graphics.Drawables;

namespace Project9Android.Fragments
{
    public partial class HomeFragment : BaseFragment
    {
        public partial class MainWallsFragment : BaseFragment
        {
            /// <summary>
            /// Picks items for one filter tab by matching filterType exactly (case-sensitive)
            /// against fixed tab captions, and sorts them by CreatedDateTime descending; any
            /// unknown caption falls to default and returns an empty list. Because modelList starts
            /// as an empty list and is only replaced after a query finishes, an exception in any
            /// query leaves the caller with that empty list.
            /// </summary>
            private List<Activity2PersonClientModel> SortUserDateModelList(string filterType, List<Activity2PersonClientModel> filterList)
            {
                List<Activity2PersonClientModel> modelList = new List<Activity2PersonClientModel>();

                try
                {
                    // Most cases call ToLowerInvariant on ActionType with no null test, so a
                    // single item with a null ActionType throws and the catch turns the whole
                    // result into an empty list; only "Announcements" guards against null.
                    switch (filterType)
                    {
                        case "Wall":
                            // "Wall" and the "Important" and "My" tabs use
                            // WallActivities.Contains, which is an exact, case-sensitive string
                            // match, unlike the lower-cased comparisons in the other tabs.
                            modelList = filterList.Where(x => WallActivities.Contains(x.ActionType)).OrderByDescending(x => x.CreatedDateTime).ToList();
                            break;
                        case "Videos":
                            modelList = filterList.Where(m => m.ActionType.ToLowerInvariant().Equals(ActivityType.Video.ToString().ToLowerInvariant())).OrderByDescending(m => m.CreatedDateTime).ToList();
                            break;
                        case "Benefits":
                            modelList = filterList.Where(m => m.ActionType.ToLowerInvariant().Equals(ActivityType.BenefitPost.ToString().ToLowerInvariant())).OrderByDescending(m => m.CreatedDateTime).ToList();
                            break;
                        case "News & Updates":
                            // News tab merges two action types, BlogRead and BlogPost, into one
                            // list before sorting.
                            modelList = filterList.Where(m => m.ActionType.ToLowerInvariant().Equals(ActivityType.BlogRead.ToString().ToLowerInvariant()) || m.ActionType.ToLowerInvariant().Equals(ActivityType.BlogPost.ToString().ToLowerInvariant())).OrderByDescending(m => m.CreatedDateTime).ToList();
                            break;
                        case "Your Opinion":
                            modelList = filterList.Where(m => m.ActionType.ToLowerInvariant().Equals(ActivityType.SurveyCreated.ToString().ToLowerInvariant())).OrderByDescending(m => m.CreatedDateTime).ToList();
                            break;
                        case "Schedule":
                            // Schedule tab accepts any of the four schedule action types:
                            // assigned, created, updated or completed.
                            modelList = filterList.Where(m =>
                            m.ActionType.ToLowerInvariant().Equals(ActivityType.ScheduleAssigned.ToString().ToLowerInvariant()) ||
                            m.ActionType.ToLowerInvariant().Equals(ActivityType.ScheduleCreated.ToString().ToLowerInvariant()) ||
                            m.ActionType.ToLowerInvariant().Equals(ActivityType.ScheduleUpdated.ToString().ToLowerInvariant()) ||
                            m.ActionType.ToLowerInvariant().Equals(ActivityType.ScheduleCompleted.ToString().ToLowerInvariant())).OrderByDescending(m=>m.CreatedDateTime).ToList();
                            break;
                        case "Announcements":
                            modelList = filterList.Where(m => ((m.ActionType != null) && (m.ActionType.ToLowerInvariant().Equals(ActivityType.AnnouncementPublished.ToString().ToLowerInvariant())))).OrderByDescending(m => m.CreatedDateTime).ToList();
                            break;
                        case "My Favourites":
                            // F9 must equal "favourites" exactly, with case; null or empty F9 is
                            // skipped before Equals is called.
                            modelList = filterList.Where(m => (!string.IsNullOrEmpty(m.F9)) && m.F9.Equals("favourites")).OrderByDescending(m => m.CreatedDateTime).ToList();
                            break;
                        case "Knowledge Game":
                            modelList = filterList.Where(m => m.ActionType.ToLowerInvariant().Equals(ActivityType.KnowledgeGameCreated.ToString().ToLowerInvariant())).OrderByDescending(m => m.CreatedDateTime).ToList();
                            break;
                        case "Important":
                            // The ImportantList preference holds a JSON array of person id
                            // strings; when it is missing or empty the tab shows nothing.
                            string str_importantPersons = Utility.GetUserPreference("ImportantList");
                            if (!string.IsNullOrEmpty(str_importantPersons))
                            {
                                List<string> importnatPersonList = JsonConvert.DeserializeObject<List<string>>(str_importantPersons);
                                // Ids are matched against Guid.ToString(), the lower-case
                                // hyphenated form, so stored ids in another format never match.
                                modelList = filterList.Where(m => importnatPersonList.Contains(m.CreatedByPersonId.ToString())).ToList();
                                // Filtering by author comes first, then the wall-type filter and
                                // the sort are applied to that smaller list.
                                modelList = modelList.Where(x => WallActivities.Contains(x.ActionType)).OrderByDescending(x => x.CreatedDateTime).ToList();
                            }
                            break;
                        case "My":
                            // Builds a Guid from the UserUniqueId preference for every item; a
                            // missing or malformed preference makes the Guid constructor throw,
                            // and the catch returns an empty list.
                            modelList = filterList.Where(x => WallActivities.Contains(x.ActionType) && x.CreatedByPersonId.Equals(new Guid(Utility.GetUserPreference("UserUniqueId")))).OrderByDescending(x => x.CreatedDateTime).ToList();
                            break;

                        default:
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Errors are reported to the user-facing handler and written to the Android
                    // log under the tag as it stands.
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                    Android.Util.Log.Error("YUVA KERATALU", ex.Message);
                }
                return modelList;
            }

            /// <summary>
            /// Stores the downloaded wall in SQLite and returns the first 50 rows read back from
            /// it, also setting HomeWallActivity2PersonsData to that page. Returns null when
            /// allWallDataInfo has no Activity2Person rows or when any step throws.
            /// </summary>
            private List<Activity2PersonClientModel> GetActivity2PersonClientDataFromSQLite(int skipCount)
            {
                List<Activity2PersonClientModel> activity2PersonList = null;
                try
                {
                    Activity.RunOnUiThread(() =>
                    {
                    });
                    // The table is deleted and refilled before any check on the incoming list, so
                    // the local copy always mirrors allWallDataInfo, including when that list is
                    // empty.
                    SQLiteDB.Instance.DeleteAndInsertActivity2PersonClient(allWallDataInfo.Activity2Person);
                    if (allWallDataInfo.Activity2Person != null && allWallDataInfo.Activity2Person.Any())
                    {
                        // Reads from offset 0 with a page size of 50; ListView_Scroll later asks
                        // GetLoadMoreData for further pages of the same size, starting at the
                        // current count.
                        List<Activity2PersonClientModel> Activity2PersonList = SQLiteDB.Instance.GetLoadMoreData(0 , 50);

                        HomeWallActivity2PersonsData = Activity2PersonList;
                        activity2PersonList = Activity2PersonList;
                    }

                    // Options and questions are reloaded from SQLite with a null argument, whether
                    // or not any wall rows arrived.
                    OptionsList = SQLiteDB.Instance.GetOptions(null);
                    QuestionsList = SQLiteDB.Instance.GetQuestions(null);

                    Activity.RunOnUiThread(() =>
                    {
                    });
                }
                catch (Exception ex)
                {
                    // Failures are only logged through BlackBox; nothing is shown to the user
                    // here.
                    BlackBox.LogError("Wall Screen", "GetActivity2PersonClientDataFromSQLite", ex);
                }
                return activity2PersonList;
            }

            /// <summary>
            /// Starts loading the next page once the last row is on screen. For example, with
            /// FirstVisibleItem 41, VisibleItemCount 9 and TotalItemCount 50, 41 + 9 &gt;= 50, so
            /// when the adapter also holds at least 9 items, a load begins.
            /// </summary>
            private void ListView_Scroll(object sender, AbsListView.ScrollEventArgs e)
            {
                try
                {
                    var listView = sender as ListView;
                    // Returns early for an empty list or before the adapter exists, since the
                    // adapter.Count checks below need an adapter.
                    if (e.TotalItemCount == 0 || adapter == null)
                        return;
                    var currentFirstVisibleItem = listView.FirstVisiblePosition;

                    // The local names are swapped compared with what they hold: the first holds
                    // the first visible position and the second holds how many rows are visible.
                    var visibleItemCount = e.FirstVisibleItem;
                    var totalCount = e.VisibleItemCount;
                    var TotalItems = e.TotalItemCount;
                    if (TotalItems == 0)
                        return;
                    // adapter.Count >= 9 keeps a short list that fits on one screen from loading
                    // more each time it is scrolled.
                    if (((visibleItemCount + totalCount) >= TotalItems) && TotalItems >= adapter.Count && adapter.Count >= 9)
                    {
                        (sender as ListView).Scroll -= ListView_Scroll;
                        // The progress dialog opens before the load; closing it is not done here,
                        // so it is left to GetLoadMoreData or code that runs after it.
                        Utility.ShowProgressDialogWithOutHeader(Activity, "loading more..", "");
                        isLoadMoreEnabled = true;
                        // The skip count is the number of items already held, so each load
                        // continues where the previous page ended.
                        GetLoadMoreData(HomeWallActivity2PersonsData.Count, 50);
                        (sender as ListView).Scroll += ListView_Scroll;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex,Activity);
                }
            }

            #region ADD NEW MENUS IN KEBAB

            /// <summary>
            /// Shows the "add new" menu dialog. The dialog and its click handlers are created only
            /// on the first call and reused afterwards, so opening it again does not attach the
            /// handlers twice.
            /// </summary>
            private void OpenFileDialogue()
            {
                try
                {
                    if (builderFileDialogue == null)
                    {
                        builderFileDialogue = new Dialog(Activity, Resource.Style.Theme_Dialog_Translucent);
                        builderFileDialogue.RequestWindowFeature((int)WindowFeatures.NoTitle);
                        builderFileDialogue.SetContentView(Resource.Layout.layout_add_new_option_list);
                        builderFileDialogue.SetCancelable(true);
                        builderFileDialogue.SetCanceledOnTouchOutside(true);
                        // A white background and a full-width, top-anchored window make the
                        // translucent-themed dialog drop down from the top of the screen.
                        builderFileDialogue.Window.SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.White));
                        Window window = builderFileDialogue.Window;
                        window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                        window.SetGravity(Android.Views.GravityFlags.Top);

                        Utility.SetTypeFaceRobotoLight(Activity, builderFileDialogue.FindViewById<TextView>(Resource.Id.textview_more_announcements), "", TypefaceStyle.Normal);
                        Utility.SetTypeFaceRobotoLight(Activity, builderFileDialogue.FindViewById<TextView>(Resource.Id.textview_more_survey), "", TypefaceStyle.Normal);
                        Utility.SetTypeFaceRobotoLight(Activity, builderFileDialogue.FindViewById<TextView>(Resource.Id.textview_more_newschedule), "", TypefaceStyle.Normal);
                        Utility.SetTypeFaceRobotoLight(Activity, builderFileDialogue.FindViewById<TextView>(Resource.Id.textview_more_howwemedo), "", TypefaceStyle.Normal);
                        Utility.SetTypeFaceRobotoLight(Activity, builderFileDialogue.FindViewById<TextView>(Resource.Id.textview_more_knowledge), "", TypefaceStyle.Normal);
                        Utility.SetTypeFaceRobotoLight(Activity, builderFileDialogue.FindViewById<TextView>(Resource.Id.textview_more_newslist), "", TypefaceStyle.Normal);
                        Utility.SetTypeFaceRobotoLight(Activity, builderFileDialogue.FindViewById<TextView>(Resource.Id.textview_more_gallery), "", TypefaceStyle.Normal);
                        Utility.SetTypeFaceRobotoLight(Activity, builderFileDialogue.FindViewById<TextView>(Resource.Id.textview_more_benefits), "", TypefaceStyle.Normal);


                        Utility.SetTypeFaceRobotoLight(Activity, builderFileDialogue.FindViewById<TextView>(Resource.Id.textview_more_query), "", TypefaceStyle.Normal);
                        Utility.SetTypeFaceRobotoLight(Activity, builderFileDialogue.FindViewById<TextView>(Resource.Id.textview_more_feedback), "", TypefaceStyle.Normal);
                        Utility.SetTypeFaceRobotoLight(Activity, builderFileDialogue.FindViewById<TextView>(Resource.Id.textview_more_rateus), "", TypefaceStyle.Normal);
                        Utility.SetTypeFaceRobotoLight(Activity, builderFileDialogue.FindViewById<TextView>(Resource.Id.textview_more_Video), "", TypefaceStyle.Normal);


                        // Every row except "rate us" goes through Adminselect_Click, which tells
                        // rows apart by their layout Tag.
                        builderFileDialogue.FindViewById<LinearLayout>(Resource.Id.linearlayout_announcements).Click += Adminselect_Click;
                        builderFileDialogue.FindViewById<LinearLayout>(Resource.Id.linearlayout_survey).Click += Adminselect_Click;
                        builderFileDialogue.FindViewById<LinearLayout>(Resource.Id.linearlayout_schedule).Click += Adminselect_Click;
                        builderFileDialogue.FindViewById<LinearLayout>(Resource.Id.linearlayout_how_we_me_do).Click += Adminselect_Click;
                        builderFileDialogue.FindViewById<LinearLayout>(Resource.Id.linearlayout_knowledge).Click += Adminselect_Click;
                        builderFileDialogue.FindViewById<LinearLayout>(Resource.Id.linearlayout_newslist).Click += Adminselect_Click;
                        builderFileDialogue.FindViewById<LinearLayout>(Resource.Id.linearlayout_benefits).Click += Adminselect_Click;
                        builderFileDialogue.FindViewById<LinearLayout>(Resource.Id.linearlayout_gallery).Click += Adminselect_Click;
                        builderFileDialogue.FindViewById<LinearLayout>(Resource.Id.linearlayout_query).Click += Adminselect_Click;
                        builderFileDialogue.FindViewById<LinearLayout>(Resource.Id.linearlayout_feedback).Click += Adminselect_Click;
                        // Rate us is wired straight to Rateus, so it skips the network check in
                        // Adminselect_Click.
                        builderFileDialogue.FindViewById<LinearLayout>(Resource.Id.linearlayout_rateus).Click += (object sender, EventArgs e) => Rateus();
                        builderFileDialogue.FindViewById<LinearLayout>(Resource.Id.linearlayout_video).Click += Adminselect_Click;

                    }
                    // Admin rights are checked on every open, not just at creation, so a change to
                    // the ISADMIN preference shows up the next time the menu opens; only the exact
                    // lower-case value "true" counts as admin.
                    string str_isAdmin = Utility.GetUserPreference("ISADMIN");
                    if (!string.IsNullOrEmpty(str_isAdmin) && str_isAdmin.Equals("true"))
                    {
                        builderFileDialogue.FindViewById<LinearLayout>(Resource.Id.LayoutAdmin).Visibility = ViewStates.Visible;
                        // Admins also get the activity's menu icon shown; the other branch only
                        // hides the admin section and does not touch the icon.
                        Activity.FindViewById<ImageView>(Resource.Id.menuIcon).Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        builderFileDialogue.FindViewById<LinearLayout>(Resource.Id.LayoutAdmin).Visibility = ViewStates.Gone;
                    }
                    builderFileDialogue.Show();
                    
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("YUVA KERATALU", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex,Activity);
                }
            }

            /// <summary>
            /// Opens the creation or management screen matching the tapped row's Tag, compared in
            /// lower case, then closes the menu.
            /// </summary>
            private void Adminselect_Click(object sender, EventArgs e)
            {
                Intent intent;
                try
                {
                    // When offline the method returns before Dismiss, so the menu stays open after
                    // the toast.
                    if (!Utility.ISNETWORKAVAILABLE)
                    {
                        Toast.MakeText(Activity, "Your are not connected to internet check it and retry", ToastLength.Short).Show();
                        return;
                    }

                    // A row with no Tag throws NullReferenceException here, which the catch below
                    // handles.
                    string key = (sender as LinearLayout).Tag.ToString();
                    // A tag that matches no case starts nothing, but the dialog is still dismissed
                    // after the switch.
                    switch (key.ToLower())
                    {
                        case "selectannouncement":
                            intent = new Intent(Activity, typeof(AddAnnouncementActivity));
                            StartActivity(intent);
                            break;
                        case "selectsurvey":
                             // Some intents use the application context and others the activity;
                             // both start the activity through the fragment's StartActivity.
                             intent = new Intent(Application.Context, typeof(AddSurveyActivity));
                            StartActivity(intent);
                            break;
                        case "selectschedule":
                            intent = new Intent(Activity, typeof(AddNewScheduleActivity));
                            StartActivity(intent);
                            break;
                        case "selectnews":
                            intent = new Intent(Application.Context, typeof(AddNewsAndUpdatesActivity));
                            StartActivity(intent);
                            break;
                        case "selectnewbenefits":
                            intent = new Intent(Application.Context, typeof(AddNewBenefitsActivity));
                            StartActivity(intent);
                            break;
                        case "selectvideo":
                            intent = new Intent(Application.Context, typeof(AddVideoActivity));
                            StartActivity(intent);
                            break;
                        case "selectgallery":
                            intent = new Intent(Application.Context, typeof(AllGallerAlbumActivity));
                            StartActivity(intent);

                            break;
                        case "selectknowledge":
                            intent = new Intent(Application.Context, typeof(AddKnowledgeActivity));
                            StartActivity(intent);
                            break;
                        case "selectquery":
                            intent = new Intent(Activity, typeof(QueryManagementActivity));
                            StartActivity(intent);

                            break;
                        case "selectfeedback":
                            intent = new Intent(Activity, typeof(FeedbackActivity));
                            StartActivity(intent);
                            break;
                    }
                    builderFileDialogue.Dismiss();
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("YUVA KERATALU", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex,Activity);
                }
            }

            /// <summary>
            /// Opens this app's listing through a market URI built from the package name. If no
            /// installed app handles market links, StartActivity throws ActivityNotFoundException
            /// and the user sees a toast.
            /// </summary>
            private void Rateus()
            {
                var uri = Android.Net.Uri.Parse("market://details?id=" + Activity.PackageName);
                Intent launchIntent = new Intent(Intent.ActionView, uri);
                try
                {
                    StartActivity(launchIntent);
                }
                catch (Exception ex)
                {
                    Toast.MakeText(Activity, "unable to find market app", ToastLength.Long).Show();
                    ExceptionHandler.Instance.HandleException(ex,Activity);
                }
            }

            #endregion

            /// <summary>
            /// Copies the one counter named by analytics2ActionType from activityPersonModel into
            /// the matching cached wall item, compared case-insensitively. For a Like, LikesCount
            /// and F4 are copied together; an unknown action type copies nothing but still
            /// refreshes the adapter.
            /// </summary>
            public override void ReloadEngagedData(Activity2PersonClientModel activityPersonModel, string analytics2ActionType)
            {
                try
                {
                    // Items are matched by Id; if none is cached in HomeWallActivity2PersonsData,
                    // the adapter is left unchanged.
                    Activity2PersonClientModel model = HomeWallActivity2PersonsData.Where(x => x.Id == activityPersonModel.Id).FirstOrDefault();
                    if (model != null)
                    {
                        if (analytics2ActionType.ToUpper().Equals(Analytic2ActionType.Like.ToString().ToUpper()))
                        {
                            model.LikesCount = activityPersonModel.LikesCount;
                            model.F4 = activityPersonModel.F4;
                        }
                        else if (analytics2ActionType.ToUpper().Equals(Analytic2ActionType.Vote.ToString().ToUpper()))
                        {
                            model.VotesCount = activityPersonModel.VotesCount;
                        }
                        else if (analytics2ActionType.ToUpper().Equals(Analytic2ActionType.Comment.ToString().ToUpper()))
                        {
                            model.CommentsCount = activityPersonModel.CommentsCount;
                        }
                        else if (analytics2ActionType.ToUpper().Equals(Analytic2ActionType.Engaged.ToString().ToUpper()))
                        {
                            model.ActualEngagedCount = activityPersonModel.ActualEngagedCount;
                        }
                        else if (analytics2ActionType.ToUpper().Equals(Analytic2ActionType.Reached.ToString().ToUpper()))
                        {
                            model.ActualReachCount = activityPersonModel.ActualReachCount;
                        }

                        // FindIndex returns -1 when the adapter's list lacks this Id; the indexer
                        // then throws, and the catch handles it.
                        int index = adapter.AdapterWallsList.FindIndex(x => x.Id == activityPersonModel.Id);
                        // The adapter slot receives the passed-in model itself, not the cached
                        // item that was just updated, so every field of the incoming model shows
                        // in the row.
                        adapter.AdapterWallsList[index] = activityPersonModel;
                        // NotifyDataSetChanged redraws the list so the new count appears right
                        // away.
                        adapter.NotifyDataSetChanged();
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }
        }
    }

}
