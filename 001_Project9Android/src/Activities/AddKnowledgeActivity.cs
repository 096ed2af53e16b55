/*
 * Provides the screen where the user composes a knowledge game: a question, answer options in
 * single or multiple choice, the target groups, and an optional address. AddKnowledgeActivity
 * handles back navigation and places KnowledgeFragment, which does the rest of the work. The
 * fragment wires every view in OnActivityCreated. It gathers groups through GroupsFilterActivity
 * and address parts through country, state and city pickers, both returning through
 * OnActivityResult, and it reverse-geocodes the device location on a worker thread. When the
 * intent carries an "EditActivitiData" extra, it loads the saved question and options from
 * SQLiteDB and marks rows Update or Delete. SubmitGameCreateOrUpdate_Click validates the form and
 * sends an ActivityHelperModel through Utility.MainConnection; CreateOrUpdatePulseResponse then
 * updates SQLite and the home wall and closes the screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Widget;
using Android.Content;
using Android.Locations;
using System.Threading;
using PCLServiceLib;
using Android.Preferences;
using Android.Support.V4.Content;
using Android.Media;
using Android.Runtime;
using Android.Util;
using Project9Android.Adapters;
using Project9Android.Models;
using Project9Entities.Entities;
using static Android.Views.View;
using Project9Entities.Helpers;
using Project9Android.Util;
using PCLServiceLib.Engines;
using Project9Android.LocalDB;
using Project9Android.Fragments;
using Newtonsoft.Json;
using Project9Entities.OperationalEntities;
using Java.IO;

namespace Project9Android.Activities
{
    /// <summary>
    /// The activity only supplies navigation; all game editing lives in the nested
    /// KnowledgeFragment that OnCreate installs. Portrait orientation and AdjustPan are fixed in
    /// the attribute, so the window pans rather than resizes when the keyboard opens over the
    /// option list.
    /// </summary>
    [Activity(Label = "Knowledge", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Theme = "@style/AppTheme", WindowSoftInputMode = SoftInput.AdjustPan)]
    public class AddKnowledgeActivity : BaseActivity
    {

        /// <summary>
        /// This event handles after click action of back button
        /// </summary>
        /// <param name="item">Instance of IMenuItem</param>
        /// <returns>Returns true if successful else false</returns>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                // The action bar's up arrow, enabled in KnowledgeFragment.OnActivityCreated,
                // arrives as Android.Resource.Id.Home; it closes the activity and reports the
                // event as handled. Any other item goes to the base handler. If anything throws,
                // the exception is reported and the base handler still receives the item.
                int itemId = item.ItemId;
                if (itemId == global::Android.Resource.Id.Home)
                {
                    Finish();
                    return true;
                }
                else
                {
                    return base.OnOptionsItemSelected(item);
                }
            }

            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// This event handles user key pad back button click and even
        /// device hardware back touch button
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                // Finish follows the base call so the screen closes whatever the base back
                // handling does; an exception from either call is passed to ExceptionHandler
                // instead of crashing the app.
                base.OnBackPressed();
                Finish();
            }

            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // A new KnowledgeFragment is passed on each OnCreate and savedInstanceState is not
            // read here, so the fragment's lists start empty and edit data is read again from the
            // intent extra.
            SetFragmentToParentContainer(new KnowledgeFragment());
        }

        /// <summary>
        /// Keeps the editing state in fields that its handlers share: gameCustomOptionsListModel
        /// backs the options list, allGroupsDataAdapter holds the chosen groups, and addressDialog
        /// owns the address fields that are read at submit time. activity2PersonClientModel,
        /// optionsSqlite and questionsSqlite are set only in edit mode, and a null
        /// activity2PersonClientModel is how submit and the response handler tell create from
        /// update.
        /// </summary>
        public class KnowledgeFragment : Fragments.BaseFragment
        {
            List<Project9Entities.Entities.Groups> structureBaseLevelData = new List<Project9Entities.Entities.Groups>();
            /// <summary>
            /// Every GameOptionsDataAdapter built here receives this list. The create-mode submit
            /// checks and sends the options from this list, not from the adapter, and
            /// PopulateGameDataEdit appends the saved options to it.
            /// </summary>
            List<ChoiceModel> gameCustomOptionsListModel = new List<ChoiceModel>();
            List<Project9Entities.Entities.Groups> customClientGroupsModel = new List<Project9Entities.Entities.Groups>();
            GameOptionsDataAdapter gameOptionsDataAdapter;
            /// <summary>
            /// Deserialized from the "EditActivitiData" extra; null means the game is being
            /// created, non-null means an existing game is being updated.
            /// </summary>
            Project9Entities.OperationalEntities.Activity2PersonClientModel activity2PersonClientModel;
            /// <summary>
            /// Built in OnActivityCreated before it is ever shown, because OnActivityResult,
            /// PopulateUserAddress and the submit handler read and write its TextViews whether or
            /// not the user opened it.
            /// </summary>
            Dialog addressDialog;
            /// <summary>
            /// Carries the reverse-geocoded address from the worker thread in GetUserCurrentAddress
            /// to PopulateUserAddress on the UI thread.
            /// </summary>
            PCLServiceLib.PersonModel userDetails;
            AllGroupsDataAdapter allGroupsDataAdapter;
            /// <summary>
            /// The saved rows of the activity being edited. This fragment sets their RecordState
            /// strings to Update or Delete, and those states decide what the edit-mode submit sends
            /// and what the response handler filters.
            /// </summary>
            List<OptionModel> optionsSqlite;
            List<Question> questionsSqlite;


            /// <summary>
            /// Will be called after OnCreateView
            /// </summary>
            /// <param name="inflater">Instance of LayoutInflater</param>
            /// <param name="container">Instance of ViewGroup</param>
            /// <param name="savedInstanceState">Instance of Bundle</param>
            /// <returns>Returns View object</returns>
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                View view = null;
                try
                {
                    // If inflation fails, the error is logged and reported and a null view is
                    // returned. The lookups in OnActivityCreated then fail in turn and are
                    // reported through its own catch.
                    view = inflater.Inflate(Resource.Layout.layout_add_knowledge, container, false);
                }

                catch (Exception ex)
                {
                    Log.Error("error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
                return view;
            }

            public override void OnActivityCreated(Bundle p0)
            {
                try
                {
                    base.OnActivityCreated(p0);
                    // The host is cast to BaseActivity to reach the support action bar. The up
                    // arrow enabled here is handled by AddKnowledgeActivity.OnOptionsItemSelected.
                    var act = Activity as BaseActivity;
                    act.Title = "Game";
                    act.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                    CurrentActivity = Activity;
                    // The toolbar's top_3_dots image is reused as a submit control. Its icon
                    // becomes a tinted check mark, it is made visible, and its click goes to the
                    // same handler as the churn_game button, so either one starts a save.
                    Activity.FindViewById<ImageView>(Resource.Id.top_3_dots).SetImageResource(Resource.Drawable.checked_mark);
                    Activity.FindViewById<ImageView>(Resource.Id.top_3_dots).Visibility = ViewStates.Visible;
                    Activity.FindViewById<ImageView>(Resource.Id.top_3_dots).SetColorFilter(Color.ParseColor("#D9195A"));
                    Activity.FindViewById<ImageView>(Resource.Id.top_3_dots).Click += SubmitGameCreateOrUpdate_Click;
                    // FILTERED  BASED ON TOP LEVEL FOR CREATED USER


                    structureBaseLevelData = Utility.GetAllMyGroupsData();

                    Activity.FindViewById<Button>(Resource.Id.churn_game).Click += SubmitGameCreateOrUpdate_Click;
                    // Both footers, add option and select group/team, are attached before their
                    // ListViews get adapters; older Android releases accept a ListView footer only
                    // before setAdapter, so keep this order. Footer rows are not items of the
                    // adapter, so their clicks are wired directly on the footer views.
                    LayoutInflater mInflater = GetLayoutInflater(p0);
                    View footerview = mInflater.Inflate(Resource.Layout.footer_add_option_layout, null);
                    Activity.FindViewById<ListView>(Resource.Id.layout_choices).AddFooterView(footerview);
                    footerview.FindViewById<TextView>(Resource.Id.add_group).Text = "add option";
                    footerview.FindViewById<TextView>(Resource.Id.add_group).Click += AddSurveryQuestion_Click;

                    // The first adapter wraps the still-empty options list. The fragment passes
                    // itself so the adapter holds a reference back to it; UpdatedSurveyOptions is
                    // the fragment's public method for recording removed options.
                    gameOptionsDataAdapter = new GameOptionsDataAdapter(Activity as BaseActivity, gameCustomOptionsListModel, this);
                    Activity.FindViewById<ListView>(Resource.Id.layout_choices).Adapter = gameOptionsDataAdapter;


                    // address and requred calling code
                    addressDialog = new Dialog(Activity);
                    // Same setup as the fallback in OpenAddressDialog, done early here so the
                    // dialog's fields exist before any picker result or submit reads them.
                    addressDialog.RequestWindowFeature(1);
                    addressDialog.SetCancelable(true);
                    addressDialog.SetContentView(Resource.Layout.dialog_address);
                    // The last known location is stored on the fragment and in the static
                    // BaseActivity.CurrentLoc, and the later location handlers read only the
                    // static. InvariantCulture keeps '.' as the decimal separator, so 12.5 and
                    // 77.25 become "12.5,77.25" even on a locale that writes decimals with a
                    // comma, and the comma stays a clear separator. With no location nothing is
                    // geocoded until the current-location row is tapped.
                    Location deviceCurrentLocation = Utility.GetLastBestLocation(Activity);
                    CurrentLoc = deviceCurrentLocation;
                    BaseActivity.CurrentLoc = deviceCurrentLocation;
                    if (BaseActivity.CurrentLoc != null)
                    {
                        GetUserCurrentAddress(CurrentLoc.Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + CurrentLoc.Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                    Activity.FindViewById<LinearLayout>(Resource.Id.title_layout).Click += OpenSettingDialog;
                    addressDialog.FindViewById<TextView>(Resource.Id.state).Click += AddressEvent_Click;
                    addressDialog.FindViewById<TextView>(Resource.Id.city).Click += AddressEvent_Click;
                    addressDialog.FindViewById<TextView>(Resource.Id.country).Click += AddressEvent_Click;
                    // Removing the handler before adding it keeps a single subscription on the
                    // view even if this setup runs again on the same dialog; the delete-groups
                    // footer below follows the same pattern.
                    addressDialog.FindViewById<LinearLayout>(Resource.Id.getcurrentlocation).Click -= TakeCurrentAddres_Click;
                    addressDialog.FindViewById<LinearLayout>(Resource.Id.getcurrentlocation).Click += TakeCurrentAddres_Click;
                    // Both radio buttons share one handler, which tells them apart by their Tag;
                    // see GameTypeSelection_Click.
                    Activity.FindViewById<RadioButton>(Resource.Id.opinionrb_).Click += (object obj, EventArgs evt) => { GameTypeSelection_Click(obj, evt); };
                    Activity.FindViewById<RadioButton>(Resource.Id.surveyrb_).Click += (object obj, EventArgs evt) => { GameTypeSelection_Click(obj, evt); };

                    Utility.SetTypeFaceRobotoLight(Activity, Activity.FindViewById<TextView>(Resource.Id.surveyaddress), "", TypefaceStyle.Normal);
                    Utility.SetTypeFaceRobotoLight(Activity, Activity.FindViewById<EditText>(Resource.Id.surveyquestion), "", TypefaceStyle.Normal);
                    Utility.SetTypeFaceRobotoLight(Activity, Activity.FindViewById<RadioButton>(Resource.Id.opinionrb_), "", TypefaceStyle.Normal);
                    Utility.SetTypeFaceRobotoLight(Activity, Activity.FindViewById<RadioButton>(Resource.Id.surveyrb_), "", TypefaceStyle.Normal);


                    View footerTeamsView = mInflater.Inflate(Resource.Layout.layout_footer_add_teams, null);
                    ListView customGroups = Activity.FindViewById<ListView>(Resource.Id.layout_teames);

                    // The group list starts bound to customClientGroupsModel. Later its contents
                    // are replaced through UserSelectedGroupsList in OnActivityResult and
                    // DeleteSelectedGroups_Click, or the adapter is rebuilt in
                    // PopulateGameDataEdit.
                    customGroups.AddFooterView(footerTeamsView);
                    footerTeamsView.FindViewById<TextView>(Resource.Id.add_group).Text = "select group/team";
                    footerTeamsView.FindViewById<TextView>(Resource.Id.add_group).Click += AddSelectOrTeam_Click;
                    footerTeamsView.FindViewById<LinearLayout>(Resource.Id.delete_select_groups).Click -= DeleteSelectedGroups_Click;
                    footerTeamsView.FindViewById<LinearLayout>(Resource.Id.delete_select_groups).Click += DeleteSelectedGroups_Click;

                    if (structureBaseLevelData != null && structureBaseLevelData.Count == 1)
                    {
                        allGroupsDataAdapter = new AllGroupsDataAdapter(Activity as BaseActivity, customClientGroupsModel);
                        customGroups.Adapter = allGroupsDataAdapter;
                    }
                    else
                    {
                        allGroupsDataAdapter = new AllGroupsDataAdapter(Activity as BaseActivity, customClientGroupsModel);
                        customGroups.Adapter = allGroupsDataAdapter;
                    }

                    Utility.SetTypeFacePoppinsLight(Activity, footerTeamsView.FindViewById<TextView>(Resource.Id.add_group), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<RadioButton>(Resource.Id.radio_single), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<RadioButton>(Resource.Id.radio_multiple), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.surveyquestion), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<Button>(Resource.Id.churn_game), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(Activity, footerview.FindViewById<TextView>(Resource.Id.add_group), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.textView2), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.textView3), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.textView4), TypefaceStyle.Normal);
                    // Edit mode is chosen when the launching intent carries a JSON
                    // Activity2PersonClientModel under "EditActivitiData". In that case the button
                    // text changes, the saved options and questions for that activity id are
                    // loaded from SQLiteDB, and PopulateGameDataEdit fills the form. This has to
                    // come after the adapters and footers above are set up, because the population
                    // replaces those adapters.
                    var activityHelperModelEdited = Activity.Intent.GetStringExtra("EditActivitiData");
                    if (!string.IsNullOrEmpty(activityHelperModelEdited))
                    {
                        activity2PersonClientModel = JsonConvert.DeserializeObject<Activity2PersonClientModel>(activityHelperModelEdited);
                        (Activity.FindViewById<Button>(Resource.Id.churn_game) as TextView).Text = "UPDATE GAME";
                        activity2PersonClientModel = JsonConvert.DeserializeObject<Activity2PersonClientModel>(activityHelperModelEdited);
                        optionsSqlite = SQLiteDB.Instance.GetOptions(activityId: activity2PersonClientModel.Id.ToString());
                        questionsSqlite = SQLiteDB.Instance.GetQuestions(activityId: activity2PersonClientModel.Id.ToString());
                        PopulateGameDataEdit();
                    }

                }

                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Handles three kinds of result. First, for request 10021, a static group selection
            /// from GroupsFilterActivity, checked before anything else. Second, request 10021 with
            /// no static selection, which returns groups as JSON. Third, address pickers: 15 for
            /// country, 12 for state and 13 for city.
            /// </summary>
            public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
            {
                base.OnActivityResult(requestCode, resultCode, data);
                try
                {
                    // For the group picker's result a non-null static selection wins regardless of
                    // resultCode, and the method returns after handling it. AddSelectOrTeam_Click
                    // clears this static before each launch so a stale selection is not reused.
                    if (requestCode == 10021 && GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList != null)
                    {
                        // Only groups whose F5 equals "true" count as picked. An empty pick
                        // returns and leaves the current list as it is; otherwise the filtered
                        // list replaces the adapter's list instead of merging with it.
                        List<Project9Entities.Entities.Groups> groups = GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList.Where(m => !string.IsNullOrEmpty(m.F5) && m.F5.Equals("true")).ToList().ToList();
                        if (groups == null || groups.Count <= 0)
                        {
                            return;
                        }
                        var filteredgroups = groups.ToList();

                        if (allGroupsDataAdapter == null)
                        {
                            allGroupsDataAdapter = new AllGroupsDataAdapter(Activity as BaseActivity, filteredgroups);
                            Activity.FindViewById<ListView>(Resource.Id.layout_teames).Adapter = allGroupsDataAdapter;
                        }
                        else
                        {
                            // Replacing UserSelectedGroupsList and calling NotifyDataSetChanged
                            // refreshes the existing ListView without rebinding it; the delete
                            // control is then shown because groups now exist.
                            allGroupsDataAdapter.UserSelectedGroupsList = filteredgroups;
                            allGroupsDataAdapter.NotifyDataSetChanged();
                        }
                        Activity.FindViewById<LinearLayout>(Resource.Id.delete_select_groups).Visibility = ViewStates.Visible;
                        return;
                    }
                    else if (resultCode == Result.Canceled)
                        return;


                    if (requestCode == 10021) // group selection
                    {
                        // In this path the picker hands back its selection as JSON under
                        // "GroupsData". A missing or empty extra leaves the groups unchanged.
                        // Calling ToList on the Select forces the lambda to run, which sets F1 to
                        // "true" on every returned group.
                        var resultGroups = data.GetStringExtra("GroupsData");

                        if (!string.IsNullOrEmpty(resultGroups))
                        {
                            List<Project9Entities.Entities.Groups> filteredgroups = JsonConvert.DeserializeObject<List<Project9Entities.Entities.Groups>>(resultGroups);
                            filteredgroups.Select(m => m.F1 = "true").ToList();
                            if (allGroupsDataAdapter == null)
                            {
                                allGroupsDataAdapter = new AllGroupsDataAdapter(Activity as BaseActivity, filteredgroups);
                                Activity.FindViewById<ListView>(Resource.Id.layout_teames).Adapter = allGroupsDataAdapter;
                            }
                            else
                            {
                                allGroupsDataAdapter.UserSelectedGroupsList = filteredgroups;
                                allGroupsDataAdapter.NotifyDataSetChanged();
                            }
                            Activity.FindViewById<LinearLayout>(Resource.Id.delete_select_groups).Visibility = ViewStates.Visible;
                        }
                    }
                    // A new country no longer matches the finer address parts, so state, city,
                    // pincode and street address are cleared and their labels turn grey, while the
                    // country label turns green.
                    if (requestCode == Constants.COUNTRYCODEIDENTITY)
                    {
                        var CountryDataResult = data.GetStringExtra("SelectedCountryCode");
                        var SelectedCountryName = data.GetStringExtra("SelectedCountryName");
                        // State Details
                        addressDialog.FindViewById<TextView>(Resource.Id.country).Text = SelectedCountryName;
                        // City
                        addressDialog.FindViewById<TextView>(Resource.Id.state).Text = string.Empty;
                        addressDialog.FindViewById<TextView>(Resource.Id.city).Text = string.Empty;
                        addressDialog.FindViewById<TextView>(Resource.Id.pincode).Text = string.Empty;
                        addressDialog.FindViewById<TextView>(Resource.Id.statetext).SetTextColor(Color.Gray);
                        addressDialog.FindViewById<TextView>(Resource.Id.countrytext).SetTextColor(Color.ParseColor("#10b48f"));
                        addressDialog.FindViewById<TextView>(Resource.Id.countrytext).ClearFocus();
                        addressDialog.FindViewById<TextView>(Resource.Id.citytext).SetTextColor(Color.Gray);
                        addressDialog.FindViewById<TextView>(Resource.Id.address).Text = string.Empty;


                    }
                    else if (requestCode == Constants.STATECODEIDENTITY)
                    {
                        // The state label turns green only for a real state; an empty value or the
                        // placeholder "choose state" leaves it grey. Clearing the error removes
                        // the one AddressEvent_Click sets when a city is requested without a
                        // state. City, pincode and address are cleared because they belonged to
                        // the old state.
                        TextView stateTextView = addressDialog.FindViewById<TextView>(Resource.Id.state) as TextView;
                        stateTextView.Text = data.GetStringExtra("STATE");
                        addressDialog.FindViewById<TextView>(Resource.Id.city).Text = string.Empty;
                        addressDialog.FindViewById<TextView>(Resource.Id.pincode).Text = string.Empty;


                        if (!string.IsNullOrEmpty(stateTextView.Text.ToString()) && !stateTextView.Text.ToString().Equals("choose state"))
                        {
                            addressDialog.FindViewById<TextView>(Resource.Id.statetext).SetTextColor(Color.ParseColor("#10b48f"));
                            addressDialog.FindViewById<TextView>(Resource.Id.statetext).SetError((string)null, null);
                        }
                        else
                        {
                            addressDialog.FindViewById<TextView>(Resource.Id.statetext).SetTextColor(Color.Gray);
                        }
                        addressDialog.FindViewById<TextView>(Resource.Id.citytext).SetTextColor(Color.Gray);
                        addressDialog.FindViewById<TextView>(Resource.Id.address).Text = string.Empty;
                    }
                    else if (requestCode == Constants.CITYCODEIDENTITY)
                    {
                        // A city result clears any city error, turns the label green and blanks
                        // pincode and address, which no longer match the new city.
                        addressDialog.FindViewById<TextView>(Resource.Id.city).Text = data.GetStringExtra("CITY");
                        addressDialog.FindViewById<TextView>(Resource.Id.citytext).SetError((string)null, null);
                        addressDialog.FindViewById<TextView>(Resource.Id.citytext).SetTextColor(Color.ParseColor("#10b48f"));
                        addressDialog.FindViewById<TextView>(Resource.Id.pincode).Text = string.Empty;
                        addressDialog.FindViewById<TextView>(Resource.Id.address).Text = string.Empty;
                    }
                }
                catch (System.Exception ex)
                {
                    Android.Util.Log.Error("Error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Records that an option shown in edit mode was removed: it finds the saved row with
            /// the same Id in optionsSqlite and sets its RecordState to Delete. The edit-mode
            /// submit then sends those rows, and CreateOrUpdatePulseResponse filters them the same
            /// way. Nothing is marked when gameCustomOptionsListModel is empty, outside edit mode,
            /// when item is null, or when the item is a new option whose Id matches no saved row.
            /// </summary>
            public void UpdatedSurveyOptions(ChoiceModel item = null)
            {
                try
                {
                    if (gameCustomOptionsListModel == null || gameCustomOptionsListModel.Count <= 0)
                    {
                        return;
                    }
                    if (optionsSqlite != null && optionsSqlite.Count > 0 && item != null)
                    {
                        var option = optionsSqlite.Where(m => m.Id.Equals(item.Id)).ToList().FirstOrDefault();
                        if (option != null)
                        {
                            option.RecordState = RecordState.Delete.ToString();
                        }
                    }
                }

                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            private void AddSelectOrTeam_Click(object sender, EventArgs e)
            {
                try
                {
                    // The current selection is passed as "GroupsData" JSON, but only when it is
                    // not empty. The three statics on
                    // GroupsFilterActivity.FilterGroupsMainActivity are reset before launch so
                    // that OnActivityResult sees only what this launch produces. Request code
                    // 10021 has to match the check in OnActivityResult.
                    Intent in11 = new Intent(Activity, typeof(GroupsFilterActivity));

                    if (allGroupsDataAdapter != null)
                    {
                        if (allGroupsDataAdapter.UserSelectedGroupsList.Count > 0)
                        {
                            in11.PutExtra("GroupsData", JsonConvert.SerializeObject(allGroupsDataAdapter.UserSelectedGroupsList));
                        }
                    }
                    GroupsFilterActivity.FilterGroupsMainActivity.TempGroupsList = null;
                    GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList = null;
                    GroupsFilterActivity.FilterGroupsMainActivity.IsEntireHierarchy = false;
                    in11.PutExtra("ShowSelectionInGroups", "ShowSelectionInGroups");
                    StartActivityForResult(in11, 10021);
                }

                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            private void DeleteSelectedGroups_Click(object sender, EventArgs e)
            {
                try
                {
                    // Nothing changes until the user confirms. Yes replaces the adapter's list
                    // with a new empty one and hides the delete control; after that, submit
                    // refuses with "Please select group" until groups are picked again.
                    Alert dialog1 = new Alert(Activity, AlertType.INFO, string.Empty, "do want delete all groups?", "Yes", "No", true);
                    dialog1.Click += (object o, EventArgs e3) =>
                    {
                        AlertResult result = (AlertResult)o;
                        if (result == AlertResult.Positive)
                        {
                            Activity.FindViewById<LinearLayout>(Resource.Id.delete_select_groups).Visibility = ViewStates.Gone;
                            allGroupsDataAdapter.UserSelectedGroupsList = new List<Project9Entities.Entities.Groups>();
                            dialog1.Dismiss();
                            allGroupsDataAdapter.NotifyDataSetChanged();
                        }
                        else
                        {
                            dialog1.Dismiss();
                        }
                    };

                }

                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// This method has been called on click of radio button of inflated layout
            /// for survey
            /// </summary>
            /// <param name="obj">Instance of Object</param>
            /// <param name="evt">Instance of EventArgs</param>
            private void GameTypeSelection_Click(object obj, EventArgs evt)
            {
                try
                {
                    // Tag "single" sets every option to single choice and clears all selections,
                    // so no earlier multi-choice marks are left behind. Any other tag sets every
                    // option to multi choice and keeps the current selections. ToList forces each
                    // Select lambda to run, and the adapter is refreshed in both cases.
                    var view = obj as RadioButton;
                    if (!string.IsNullOrEmpty(view.Tag.ToString()) && view.Tag.Equals("single"))
                    {
                        gameOptionsDataAdapter.SurveyChooseModelList.Select(m => m.IsSelected = false).ToList();
                        gameOptionsDataAdapter.SurveyChooseModelList.Select(m => m.IsMultiChoice = false).ToList();
                    }
                    else
                    {
                        gameOptionsDataAdapter.SurveyChooseModelList.Select(m => m.IsMultiChoice = true).ToList();
                    }

                    gameOptionsDataAdapter.NotifyDataSetChanged();
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("YUVA KERATALU", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// This method has been called on click
            /// </summary>
            /// <param name="sender">Instance of Object</param>
            /// <param name="e">Instance of Object</param>
            private void OpenSettingDialog(object sender, EventArgs e)
            {
                try
                {
                    // The title row is the entry point to the address dialog; tapping it opens the
                    // dialog built in OnActivityCreated.
                    OpenAddressDialog();
                }

                catch (Exception ex)
                {
                    Log.Error("Error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// This method has been called inside OpenSettingDialog
            /// </summary>
            private void OpenAddressDialog()
            {
                try
                {
                    // The null check covers a dialog that was never built; OnActivityCreated
                    // normally creates it. Fonts are applied again on every open. The transparent
                    // window background lets the layout's own shape show, and WrapContent with
                    // Center sizes the dialog to its content in the middle of the screen.
                    if (addressDialog == null)
                    {
                        addressDialog = new Dialog(Activity);
                        addressDialog.RequestWindowFeature(1);
                        addressDialog.SetCancelable(true);
                        addressDialog.SetContentView(Resource.Layout.dialog_address);
                    }

                    Utility.SetTypeFaceRobotoLight(Activity, addressDialog.FindViewById<TextView>(Resource.Id.none),
                        "", TypefaceStyle.Normal);
                    Utility.SetTypeFaceRobotoLight(Activity, addressDialog.FindViewById<TextView>(Resource.Id.skipremaning),
                        "", TypefaceStyle.Normal);
                    Utility.SetTypeFaceRobotoLight(Activity, addressDialog.FindViewById<EditText>(Resource.Id.pincode),
                        "", TypefaceStyle.Normal);
                    Utility.SetTypeFaceRobotoLight(Activity, addressDialog.FindViewById<EditText>(Resource.Id.address),
                        "", TypefaceStyle.Normal);
                    Utility.SetTypeFaceRobotoLight(Activity, addressDialog.FindViewById<TextView>(Resource.Id.lineatext),
                        "", TypefaceStyle.Normal);
                    Utility.SetTypeFaceRobotoLight(Activity, addressDialog.FindViewById<TextView>(Resource.Id.city),
                        "", TypefaceStyle.Normal);
                    Utility.SetTypeFaceRobotoLight(Activity, addressDialog.FindViewById<TextView>(Resource.Id.state),
                        "", TypefaceStyle.Normal);

                    addressDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                    Android.Views.Window window = addressDialog.Window;
                    window.SetLayout(WindowManagerLayoutParams.WrapContent,
                        WindowManagerLayoutParams.WrapContent);
                    window.SetGravity(GravityFlags.Center);
                    addressDialog.Show();
                }

                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }



            private void PopulateGameDataEdit()
            {
                try
                {


                    // The edited game's title fills the question field first; group and option
                    // population follow from the same model and the SQLite rows.
                    Activity.FindViewById<TextView>(Resource.Id.surveyquestion).Text = activity2PersonClientModel.RelevantDataTitle;

                    // Team data population
                    if (activity2PersonClientModel != null && !string.IsNullOrEmpty(activity2PersonClientModel.GroupInfo))
                    {
                        // Saved groups arrive as JSON GroupInfo2Model entries and are turned into
                        // Groups. GroupId becomes Id, and a string that is not a GUID throws,
                        // which ends the rest of the population in the catch below. IsHierarchy
                        // becomes F6 "HIERARCHY"; submit reverses that mapping, so F6 must keep
                        // that exact text. A new adapter replaces the one made in
                        // OnActivityCreated.
                        var groups = JsonConvert.DeserializeObject<List<GroupInfo2Model>>(activity2PersonClientModel.GroupInfo);
                        if (groups != null && groups.Count > 0)
                        {
                            List<Project9Entities.Entities.Groups> teamListTempList = new List<Project9Entities.Entities.Groups>();

                            foreach (var item in groups)
                            {
                                Project9Entities.Entities.Groups supportFormViewModel = new Project9Entities.Entities.Groups();
                                supportFormViewModel.Id = new Guid(item.GroupId);
                                supportFormViewModel.F6 = item.IsHierarchy ? "HIERARCHY" : string.Empty;
                                supportFormViewModel.Name = item.GroupName;
                                teamListTempList.Add(supportFormViewModel);
                            }

                            var customClientGroupsView = Activity.FindViewById<ListView>(Resource.Id.layout_teames);
                            allGroupsDataAdapter = new AllGroupsDataAdapter(Activity as BaseActivity, teamListTempList);
                            customClientGroupsView.Adapter = allGroupsDataAdapter;
                            Activity.FindViewById<LinearLayout>(Resource.Id.delete_select_groups).Visibility = ViewStates.Visible;
                        }
                    }

                    // Only the first question sets the radio buttons. AnswerType "multiple", in
                    // any case, checks opinionrb_, "single" checks surveyrb_, and an empty or
                    // other value checks neither. The first question is marked Update, and the
                    // edit branch of submit requires that state before it sends the question back.
                    if (questionsSqlite != null && questionsSqlite.Count > 0)
                    {
                        (Activity.FindViewById<RadioButton>(Resource.Id.opinionrb_) as RadioButton).Checked = string.IsNullOrEmpty(questionsSqlite.FirstOrDefault().AnswerType) || !questionsSqlite.FirstOrDefault().AnswerType.ToLower().Equals("multiple") ? false : true;
                        (Activity.FindViewById<RadioButton>(Resource.Id.surveyrb_) as RadioButton).Checked = string.IsNullOrEmpty(questionsSqlite.FirstOrDefault().AnswerType) || !questionsSqlite.FirstOrDefault().AnswerType.ToLower().Equals("single") ? false : true;
                        questionsSqlite.FirstOrDefault().RecordState = RecordState.Update.ToString();
                        foreach (var item in questionsSqlite)
                        {
                            ChoiceModel choiceModel;
                            SurveyModel surveyModel = new SurveyModel();
                            surveyModel.IsEditMode = true;
                            surveyModel.SurveyType = item.AnswerType;
                            surveyModel.Id = item.Id;
                            surveyModel.RecordState = item.RecordState;
                            surveyModel.SurveyQuestionTitle = item.Title;
                            // Each saved option becomes a ChoiceModel that keeps its Id, so submit
                            // can tell saved options (non-empty Id) from ones added on this screen
                            // (Guid.Empty). IsMultiChoice is true when the question's AnswerType
                            // is empty or exactly "multiple", and IsSelected restores whether the
                            // option was marked as an answer.
                            var options = optionsSqlite.Where(m => m.QuestionId == item.Id).ToList();

                            // Options
                            foreach (var item1 in options)
                            {
                                choiceModel = new ChoiceModel();
                                choiceModel.IsEditMode = true;
                                choiceModel.Id = item1.Id;
                                choiceModel.OptionContent = item1.Name;
                                choiceModel.RecordState = item1.RecordState;
                                choiceModel.IsMultiChoice = string.IsNullOrEmpty(item.AnswerType) || item.AnswerType.Equals("multiple") ? true : false;

                                choiceModel.IsSelected = item1.isAnswer;
                                if (surveyModel.InnerOptions == null)
                                {
                                    surveyModel.InnerOptions = new List<ChoiceModel>();
                                }
                                surveyModel.InnerOptions.Add(choiceModel);
                            }

                            // The options of every question are flattened into one list, and the
                            // adapter is rebuilt over it once all questions are processed.
                            gameCustomOptionsListModel.AddRange(surveyModel.InnerOptions);
                        }
                        gameOptionsDataAdapter = new GameOptionsDataAdapter(Activity as BaseActivity, gameCustomOptionsListModel, this);
                        Activity.FindViewById<ListView>(Resource.Id.layout_choices).Adapter = gameOptionsDataAdapter;
                    }
                }

                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }


            /// <summary>
            /// This method has been called once user has clicked on add option
            /// </summary>
            /// <param name="sender">Instance of Object</param>
            /// <param name="e">Instance of EventArgs</param>
            private void AddSurveryQuestion_Click(object sender, EventArgs e)
            {
                try
                {
                    // With no adapter yet, the options list is replaced by one blank option and
                    // bound. Otherwise a new option is refused while any option text is empty, or
                    // when four already exist: with options A, B, C and D the count is 4, and 4 >=
                    // 4 shows the limit message.
                    if (gameOptionsDataAdapter == null)
                    {
                        gameCustomOptionsListModel = new List<ChoiceModel>() { new ChoiceModel() };
                        gameOptionsDataAdapter = new GameOptionsDataAdapter(Activity as BaseActivity, gameCustomOptionsListModel, this);
                        Activity.FindViewById<ListView>(Resource.Id.layout_choices).Adapter = gameOptionsDataAdapter;
                    }
                    else
                    {
                        if (gameOptionsDataAdapter != null && gameOptionsDataAdapter.SurveyChooseModelList != null)
                        {
                            var isOptionsHasEmpty = gameOptionsDataAdapter.SurveyChooseModelList.Where(m => string.IsNullOrEmpty(m.OptionContent)).ToList();

                            if (isOptionsHasEmpty != null && isOptionsHasEmpty.Count > 0)
                            {
                                Toast.MakeText(Activity, "Please enter option", ToastLength.Long).Show();
                                return;
                            }
                            else if (gameOptionsDataAdapter.SurveyChooseModelList.Count >= 4)
                            {
                                Toast.MakeText(Activity, "You Can give 4 Options only...", ToastLength.Long).Show();
                                return;
                            }
                        }

                        ChoiceModel choiceModel = new ChoiceModel();
                        // The new option takes its multi-choice flag from whether opinionrb_ is
                        // checked, matching what GameTypeSelection_Click sets on the existing
                        // ones.
                        choiceModel.IsMultiChoice = ((Activity.FindViewById<RadioButton>(Resource.Id.opinionrb_) as RadioButton).Checked) ? true : false;
                        gameOptionsDataAdapter.SurveyChooseModelList.Add(choiceModel);
                        gameOptionsDataAdapter.NotifyDataSetChanged();
                    }
                }

                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// This method has been called once user has clicked on submit game button
            /// </summary>
            /// <param name="sender">Instance of Object</param>
            /// <param name="e">Instance of EventArgs</param>
            private void SubmitGameCreateOrUpdate_Click(object sender, EventArgs e)
            {
                try
                {
                    // The checks run in this order: network, at least one group, non-empty
                    // question. Each failure shows a message and returns before anything is built
                    // or sent.
                    if (!Utility.ISNETWORKAVAILABLE)
                    {
                        Utility.ShowNoNetWorkDialog(Activity);
                        return;
                    }
                    if (allGroupsDataAdapter == null || allGroupsDataAdapter.UserSelectedGroupsList == null || allGroupsDataAdapter.UserSelectedGroupsList.Count <= 0)
                    {
                        Toast.MakeText(Activity, "Please select group", ToastLength.Long).Show();
                        return;
                    }


                    // VALIDATE GAME QUESTION.
                    var question = Activity.FindViewById<EditText>(Resource.Id.surveyquestion).Text;
                    if (string.IsNullOrEmpty(question))
                    {
                        Toast.MakeText(Activity, "Please enter game question", ToastLength.Long).Show();
                        return;
                    }

                    // GROUP INFO SETTING TO ACTIVITY2PERSON MODEL
                    List<GroupInfo2Model> grouoInfo2ModelList = new List<GroupInfo2Model>();

                    // Each chosen group becomes a GroupInfo2Model. IsHierarchy is true only when
                    // F6 is exactly "HIERARCHY", which is how PopulateGameDataEdit writes it.
                    foreach (var item in allGroupsDataAdapter.UserSelectedGroupsList)
                    {
                        GroupInfo2Model groupInfoModel = new GroupInfo2Model()
                        {
                            GroupId = item.Id.ToString(),
                            IsHierarchy = (string.IsNullOrEmpty(item.F6) || !item.F6.Equals("HIERARCHY")) ? false : true,
                            GroupName = item.Name
                        };
                        grouoInfo2ModelList.Add(groupInfoModel);
                    }

                    var ActivityHelperModel = new ActivityHelperModel();
                    ActivityHelperModel.Activity = new Activity2Person();
                    // In edit mode the Id and CreatedDateTime are copied from the edited activity;
                    // in create mode they keep their defaults.
                    if (activity2PersonClientModel != null)
                    {
                        ActivityHelperModel.Activity.Id = activity2PersonClientModel.Id; // EDIT MODE
                        ActivityHelperModel.Activity.CreatedDateTime = activity2PersonClientModel.CreatedDateTime; // EDIT MODE
                    }
                    // The creator comes from stored preferences. A value that is not a GUID string
                    // throws, the catch at the end reports it, and nothing is sent.
                    ActivityHelperModel.Activity.CreatedByPersonId = new Guid(Utility.GetUserPreference("UserUniqueId"));
                    ActivityHelperModel.Activity.CreatedByPersonName = Utility.GetUserPreference("UserName");
                    ActivityHelperModel.Activity.ActionType = ActivityType.KnowledgeGameCreated.ToString();
                    ActivityHelperModel.Activity.GroupInfo = grouoInfo2ModelList;
                    ActivityHelperModel.Activity.RelevantDataTitle = question;
                    // Remarks is set only when country, state and city are all filled. It is built
                    // as country, then "{#}", then state followed directly by city, then "{#}",
                    // then pincode, which may be empty.
                    if (!string.IsNullOrEmpty(addressDialog.FindViewById<TextView>(Resource.Id.city).Text) && !string.IsNullOrEmpty(addressDialog.FindViewById<TextView>(Resource.Id.country).Text)
                        && !string.IsNullOrEmpty(addressDialog.FindViewById<TextView>(Resource.Id.state).Text))
                    {
                        ActivityHelperModel.Activity.Remarks = addressDialog.FindViewById<TextView>(Resource.Id.country).Text + "{#}" + addressDialog.FindViewById<TextView>(Resource.Id.state).Text + addressDialog.FindViewById<TextView>(Resource.Id.city).Text + "{#}" + addressDialog.FindViewById<TextView>(Resource.Id.pincode).Text;
                    }

                    Question questionModel = null;
                    ActivityHelperModel.Options = new List<OptionModel>();
                    ActivityHelperModel.Questions = new List<Question>();

                    // Create mode needs at least two options. Each option must be non-empty and
                    // unique when compared without case: with "Yes" and "yes", the count for the
                    // first one is 2, so the loop stops with "Please provide unique options".
                    // Options are tied to the question through F1, which holds its title.
                    if (activity2PersonClientModel == null)
                    {
                        questionModel = new Question()
                        {
                            Title = question,
                            NumberOfOptions = ActivityHelperModel.Options.Count,
                            AnswerType = (Activity.FindViewById<RadioButton>(Resource.Id.opinionrb_) as RadioButton).Checked ? "multiple" : "single"
                        };

                        if (gameCustomOptionsListModel == null || gameCustomOptionsListModel.Count < 2)
                        {
                            Toast.MakeText(Activity, "Please enter at least 2 options for knowledge game question", ToastLength.Long).Show();
                            return;
                        }

                        if (gameCustomOptionsListModel != null)
                        {
                            ActivityHelperModel.Questions.Add(questionModel);
                            foreach (var data in gameCustomOptionsListModel)
                            {
                                if (string.IsNullOrEmpty(data.OptionContent))
                                {
                                    Toast.MakeText(Activity, "Please provide options,You can't send empty option", ToastLength.Long).Show();
                                    return;
                                }
                                var IsMultipleOptionWithSameData = gameCustomOptionsListModel.Where(m => !string.IsNullOrEmpty(m.OptionContent)).Where(n => n.OptionContent.ToLower().Equals(data.OptionContent.ToLower())).Count();
                                if (IsMultipleOptionWithSameData > 1)
                                {
                                    Toast.MakeText(Activity, "Please provide unique options", ToastLength.Long).Show();
                                    return;
                                }
                                ActivityHelperModel.Options.Add(new OptionModel() { isAnswer = data.IsSelected, Name = data.OptionContent, F1 = questionModel.Title });
                            }
                        }
                    }
                    else
                    {
                        // update existing question
                        if (!string.IsNullOrEmpty(questionsSqlite.FirstOrDefault().RecordState))
                        {
                            if (questionsSqlite.FirstOrDefault().RecordState.Equals(RecordState.Update.ToString()))
                            {
                                questionModel = questionsSqlite.FirstOrDefault();
                                questionModel.AnswerType = (Activity.FindViewById<RadioButton>(Resource.Id.opinionrb_) as RadioButton).Checked ? "multiple" : "single";
                                questionModel.Title = question;
                                ActivityHelperModel.Questions.Add(questionModel);
                            }
                        }

                        // delete existing options which user deleted from edit mode
                        if (optionsSqlite != null && optionsSqlite.Count > 0)
                        {
                            var optionsDeleteSqlite = optionsSqlite.Where(m => !string.IsNullOrEmpty(m.RecordState) && m.RecordState.Equals(RecordState.Delete.ToString())).ToList();
                            if (optionsDeleteSqlite != null && optionsDeleteSqlite.Count > 0)
                            {
                                optionsDeleteSqlite.Select(m => m.F1 = questionModel.Title).ToList();
                                ActivityHelperModel.Options = optionsDeleteSqlite;
                            }
                        }

                        // add new options from edit mode
                        foreach (var item in gameCustomOptionsListModel)
                        {
                            // Only non-empty options created on this screen (Id is Guid.Empty) are
                            // added, linked by QuestionId to the edited question. Saved options
                            // that were neither removed nor added are not part of the request.
                            if (!string.IsNullOrEmpty(item.OptionContent) && item.Id == Guid.Empty)
                            {
                                OptionModel optionModel = new OptionModel()
                                {
                                    QuestionId = questionModel.Id,
                                    isAnswer = item.IsSelected,
                                    F1 = question,
                                    Name = item.OptionContent,
                                };

                                ActivityHelperModel.Options.Add(optionModel);
                            }
                        }
                    }
                    // The progress dialog stays up until the response handler dismisses it. The
                    // handler is removed before it is added, so repeated taps while a request is
                    // pending do not stack subscriptions. The send call is not awaited; the result
                    // arrives through OnCreateOrUpdatePulseResponse.
                    Utility.ShowProgressDialogWithOutHeader(Activity, "Saving...", "");
                    VALSAVANSocketManager.OnCreateOrUpdatePulseResponse -= CreateOrUpdatePulseResponse;
                    VALSAVANSocketManager.OnCreateOrUpdatePulseResponse += CreateOrUpdatePulseResponse;
                    Utility.MainConnection.CreateOrUpdatePulseAsync(ActivityHelperModel);
                }

                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            void CreateOrUpdatePulseResponse(Exception serverEx, ClientResponseHelper responseData, Project9Entities.Entities.Message e)
            {
                try
                {
                    // Unsubscribing first means this instance handles only the first response to
                    // its request. Rethrowing serverEx routes each exception type to its own catch
                    // below, where the progress dialog is dismissed and a matching message is
                    // shown on the UI thread.
                    VALSAVANSocketManager.OnCreateOrUpdatePulseResponse -= CreateOrUpdatePulseResponse;
                    if (serverEx != null)
                        throw serverEx;

                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            // A null responseData keeps the screen open with an error message, so
                            // the user can retry.
                            if (responseData == null)
                            {
                                Utility.ShowDebugMessage("Something went wrong,Unable to publish the Survey. Please try again later.", Activity);
                                return;
                            }

                            // On success the wall is flagged for refresh and the activity closes.
                            // In create mode the returned activity is stored in SQLite, inserted
                            // at index 0 of HomeFragment.HomeWallActivity2PersonsData so it shows
                            // first, and passed with its options and questions to
                            // PrepareAndUpdateActivityItem.
                            HomeFragment.MainWallsFragment.IsUpdatedWall = true;
                            Activity.Finish();
                            if (activity2PersonClientModel == null) // CREATED INNER FORM
                            {
                                Utility.ShowDebugMessage("Knowledge Game Created Successfully.", Activity);
                                SQLiteDB.Instance.InsertActivity2PersonClient(responseData);
                                HomeFragment.HomeWallActivity2PersonsData.Insert(0, responseData.Activity);
                                SQLiteDB.Instance.InsertActivity2PersonClient(responseData);
                                HomeFragment.MainWallsFragment.PrepareAndUpdateActivityItem(responseData, responseData.Options, responseData.Questions);
                            }
                            else
                            {
                                Utility.ShowDebugMessage("Knowlege Game updated Successfully.", Activity);
                                var optionsDelete = optionsSqlite.Where(m => !string.IsNullOrEmpty(m.RecordState) && m.RecordState.Equals(RecordState.Delete.ToString())).ToList();
                                var questionsDelete = questionsSqlite.Where(m => !string.IsNullOrEmpty(m.RecordState) && m.RecordState.Equals(RecordState.Delete.ToString())).ToList();

                                SQLiteDB.Instance.DeleteAndInsertActivity2PersonClient(new List<Activity2PersonClientModel>() { responseData.Activity });

                                // UPDATE BASE ACTIVTY
                                int posBaseActivity = HomeFragment.HomeWallActivity2PersonsData.FindIndex(x => x.Id == activity2PersonClientModel.Id);
                                if (posBaseActivity != -1)
                                {
                                    HomeFragment.HomeWallActivity2PersonsData.RemoveAt(posBaseActivity);
                                    HomeFragment.HomeWallActivity2PersonsData.Insert(posBaseActivity, responseData.Activity);
                                }
                                SQLiteDB.Instance.DeleteAndInsertActivity2PersonClient(new List<Activity2PersonClientModel>() { responseData.Activity });

                                Utility.ShowDebugMessage("Knowlege Game updated Successfully.", Activity);
                            }
                            HomeFragment.MainWallsFragment.IsUpdatedWall = true;
                            Activity.Finish();
                            SQLiteDB.Instance.InsertActivity2PersonClient(responseData);
                        }
                        catch (Exception ex)
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            ExceptionHandler.Instance.HandleException(ex, Activity);
                        }
                    });
                }
                catch (InternalCommunicationException internalCommunicationEx) // HANDLED FOR PCL
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage(internalCommunicationEx.Message, Activity);
                    });
                }
                catch (ConnectivityException connectEx)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage(connectEx.Message, Activity);
                    });
                }
                catch (Project9Entities.Exceptions.NoDataFoundException)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage("This item has been deleted. You can not perform any operation on this", Activity);
                    });
                }
                catch (Project9Entities.Exceptions.BadRequestException badRequest)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage(badRequest.Message, Activity);
                    });
                }
                catch (Project9Entities.Exceptions.InvalidUserException)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowInvalidUserException(Activity);
                    });

                }
                catch (Project9Entities.Exceptions.TokenException)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage("Invalid Token.", Activity);
                    });
                }
                catch (Project9Entities.Exceptions.ForbiddenException)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage("Forbidden Exception.", Activity);
                    });
                }
                catch (Exception ex) // HANDLE GENERIC EXCEPTION
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        ExceptionHandler.Instance.HandleException(ex, Activity);
                        Utility.ShowDebugMessage(ex.Message, Activity);
                    });
                }
            }

            private void TakeCurrentAddres_Click(object sender, EventArgs e)
            {
                try
                {
                    // With a known location, the address is geocoded only when at least one of
                    // address, state, city and pincode is empty; when all four are filled nothing
                    // happens, so entries already in the dialog stay. Without a location the GPS
                    // dialog is offered.
                    if (BaseActivity.CurrentLoc != null)
                    {
                        if (string.IsNullOrEmpty(addressDialog.FindViewById<TextView>(Resource.Id.address).Text) || string.IsNullOrEmpty(addressDialog.FindViewById<TextView>(Resource.Id.state).Text)
                            || string.IsNullOrEmpty(addressDialog.FindViewById<TextView>(Resource.Id.city).Text) || string.IsNullOrEmpty(addressDialog.FindViewById<TextView>(Resource.Id.pincode).Text))
                        {
                            GetUserCurrentAddress(BaseActivity.CurrentLoc.Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + BaseActivity.CurrentLoc.Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        }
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
            /// This method has been called inside TakeCurrentAddres_Click method
            /// </summary>
            private void ShowGpsOffDialog()
            {
                try
                {
                    // The positive button opens the system location settings and stores the
                    // preference LOCATION as "true". Retry reads the last location again and, if
                    // it is still null, calls this method again, so the prompt repeats until a
                    // location is found or settings are opened. Once a location is found, it
                    // geocodes only if state, city or pincode is empty.
                    if (BaseActivity.CurrentLoc == null)
                    {
                        Alert dialog = null;
                        dialog = new Alert(Activity, AlertType.INFO,
                            string.Empty, "Couldn't retrieve GPS locaton. Trouble in acquiring the location from GPS service..!",
                            "turn on GPS", "retry", true);

                        dialog.Click += (object o, EventArgs e) =>
                        {
                            AlertResult result = (AlertResult)o;
                            if (result == AlertResult.Positive)
                            {
                                StartActivityForResult(new Intent(Android.Provider.Settings.ActionLocationSourceSettings), 1);
                                Utility.SetUserPreference("LOCATION", "true");
                                dialog.Dismiss();
                            }
                            else
                            {
                                BaseActivity.CurrentLoc = Utility.GetLastBestLocation(Activity);
                                if (BaseActivity.CurrentLoc == null)
                                {
                                    ShowGpsOffDialog();
                                }
                                else if (string.IsNullOrEmpty(addressDialog.FindViewById<TextView>(Resource.Id.state).Text) ||
                                    string.IsNullOrEmpty(addressDialog.FindViewById<TextView>(Resource.Id.city).Text)
                                    || string.IsNullOrEmpty(addressDialog.FindViewById<TextView>(Resource.Id.pincode).Text))
                                {
                                    GetUserCurrentAddress(BaseActivity.CurrentLoc.Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + BaseActivity.CurrentLoc.Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                }
                                dialog.Dismiss();
                            }
                        };
                    }
                }

                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }
            #region HANDLE LOCATION

            /// <summary>
            /// latlang is "latitude,longitude" text as built by the callers. The lookup runs on a
            /// thread-pool thread, and its result passes through the userDetails field to the UI
            /// thread, where PopulateUserAddress writes it. A null result only dismisses the
            /// progress dialog.
            /// </summary>
            private void GetUserCurrentAddress(string latlang)
            {
                try
                {
                    // The progress dialog is shown before the work is queued, and each path in the
                    // worker callback dismisses it on the UI thread.
                    Utility.ShowProgressDialogWithOutHeader(Activity, "Locating your address...", "");

                    ThreadPool.QueueUserWorkItem(new WaitCallback((t =>
                    {
                        try
                        {
                            userDetails = CommunicationEngine.GetAddressFromLatLng(latlang);
                            Activity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    if (userDetails != null)
                                    {
                                        Utility.ShowProgressDialogWithOutHeader(Activity, "Populating your address...", "");
                                        PopulateUserAddress();
                                        Utility.DismissProgressDialogWithOutHeader();
                                    }
                                    else
                                    {
                                        Utility.DismissProgressDialogWithOutHeader();
                                    }
                                }

                                catch (Exception ex)
                                {
                                    Log.Error("ERROR::", ex.Message);
                                    Utility.DismissProgressDialogWithOutHeader();
                                }
                            });
                        }
                        catch (Project9Entities.Exceptions.NoDataFoundException ex)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                Alert dialog = null;
                                // NoDataFound and internal communication errors show an alert
                                // whose two buttons both only close it; a connectivity or other
                                // error is only logged and reported.
                                dialog = new Alert(Activity, AlertType.INFO, string.Empty, ex.Message, "ok", "retry", true);
                                dialog.Click += (object o, EventArgs e) =>
                                {
                                    AlertResult result = (AlertResult)o;
                                    if (result == AlertResult.Positive)
                                    {
                                        dialog.Dismiss();
                                    }
                                    else
                                    {
                                        dialog.Dismiss();
                                    }
                                };
                            });
                        }
                        catch (PCLServiceLib.InternalCommunicationException ex)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                                Alert dialog = null;
                                dialog = new Alert(Activity, AlertType.ERROR, string.Empty,
                                    ex.Message, "ok", "retry", true);
                                dialog.Click += (object o, EventArgs e) =>
                                {
                                    AlertResult result = (AlertResult)o;
                                    if (result == AlertResult.Positive)
                                    {
                                        dialog.Dismiss();
                                    }
                                    else
                                    {
                                        dialog.Dismiss();
                                    }
                                };
                            });
                        }

                        catch (ConnectivityException ex)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                Log.Error("ConnectivityException ERORR::", ex.Message);
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                            });

                        }
                        catch (Exception ex)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                            });

                        }
                    })));
                }
                catch (Exception)
                {
                    // This catch covers only failures while queueing; failures inside the worker
                    // are handled in the callback above.
                    Utility.DismissProgressDialogWithOutHeader();
                }
            }


            private void PopulateUserAddress()
            {
                try
                {
                    if (userDetails != null)
                    {
                        // Each address part goes into its dialog field, and the state and city
                        // labels turn green when those parts are non-empty.
                        addressDialog.FindViewById<TextView>(Resource.Id.pincode).Text = userDetails.PinCode;
                        addressDialog.FindViewById<TextView>(Resource.Id.country).Text = userDetails.Country;
                        addressDialog.FindViewById<TextView>(Resource.Id.address).Text = userDetails.Address;
                        addressDialog.FindViewById<TextView>(Resource.Id.state).Text = userDetails.State;
                        addressDialog.FindViewById<TextView>(Resource.Id.city).Text = userDetails.City;

                        if (!string.IsNullOrEmpty(userDetails.State))
                        {
                            addressDialog.FindViewById<TextView>(Resource.Id.statetext).SetTextColor(Color.ParseColor("#028A05"));
                        }

                        if (!string.IsNullOrEmpty(userDetails.City))
                        {
                            addressDialog.FindViewById<TextView>(Resource.Id.citytext).SetTextColor(Color.ParseColor("#028A05"));
                        }
                        // The one-line summary is city, state, country and address: City "A",
                        // State "B", Country "C" and Address "D" give "A, B, C,D". Empty parts
                        // still leave their separators.
                        Activity.FindViewById<TextView>(Resource.Id.surveyaddress).Text = userDetails.City + ", " + userDetails.State + ", " + userDetails.Country + "," + userDetails.Address;
                    }

                    // This method dismisses the progress dialog itself, so the dismiss that
                    // follows in GetUserCurrentAddress is a second call.
                    Utility.DismissProgressDialogWithOutHeader();
                }

                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                    Utility.DismissProgressDialogWithOutHeader();
                }
            }
            #endregion

            /// <summary>
            /// This event handles click on the country, state and city fields
            /// </summary>
            /// <param name="sender">Instance of Object</param>
            /// <param name="e">Instance of EventArgs</param>
            private void AddressEvent_Click(object sender, EventArgs e)
            {
                try
                {

                    // The pickers need the network. The sender's Tag, uppercased, selects the
                    // picker, and a tag other than COUNTRY, STATE or CITY does nothing. Country
                    // passes the current name as "SelectedCountryName". State passes the fixed
                    // code in countryCode, not the country chosen in the dialog.
                    if (!Utility.ISNETWORKAVAILABLE)
                    {
                        Utility.ShowNoNetWorkDialog(Activity);
                        return;
                    }

                    var view = sender as TextView;
                    switch (view.Tag.ToString().ToUpper())
                    {
                        case "COUNTRY":
                            Intent cointent = new Intent(Activity, typeof(CountryActivity));
                            cointent.PutExtra("SelectedCountryName", addressDialog.FindViewById<TextView>(Resource.Id.country).Text);
                            StartActivityForResult(cointent, Constants.COUNTRYCODEIDENTITY);
                            break;
                        case "STATE":
                            Intent intent = new Intent(Activity, typeof(StatesActivity));
                            string countryCode = "IN";
                            intent.PutExtra("COUNTRY", countryCode);
                            StartActivityForResult(intent, Constants.STATECODEIDENTITY);
                            break;
                        case "CITY":
                            // Need to show error message when user leave the field as
                            // empty and tries to click on the submit feedback button
                            string selectedState = addressDialog.FindViewById<TextView>(Resource.Id.state).Text;
                            // A city needs a real state first. An empty state or the placeholder
                            // "choose state" sets an error on the state label, focuses it, colours
                            // it red and stops; OnActivityResult clears that error when a state
                            // comes back.
                            if (string.IsNullOrEmpty(selectedState) || selectedState.Equals("choose state"))
                            {
                                (addressDialog.FindViewById<TextView>(Resource.Id.statetext) as TextView).SetError("please select state.", Resources.GetDrawable(Android.Resource.Drawable.StatNotifyError));
                                addressDialog.FindViewById<TextView>(Resource.Id.statetext).RequestFocus();
                                (addressDialog.FindViewById<TextView>(Resource.Id.statetext) as TextView).SetTextColor(Color.Red);
                                return;
                            }

                            string countryCode1 = "IN";

                            List<GeoState> stateModels = null;
                            Intent intent1 = new Intent(Activity, typeof(CityActivity));


                            if (stateModels == null || stateModels.Count == 0)
                            {
                                // The state list is fetched on a worker thread. On the UI thread
                                // the selected state name is matched exactly to find its StateCode
                                // for the city picker. If no name matches, Find returns null,
                                // reading StateCode throws, and the exception is reported without
                                // opening the picker.
                                ThreadPool.QueueUserWorkItem(new WaitCallback((t =>
                                {
                                    try
                                    {
                                        stateModels = Utility.GetStatesOfCountry(Activity, countryCode1);

                                        Activity.RunOnUiThread(() =>
                                        {
                                            try
                                            {
                                                Utility.DismissProgressDialogWithOutHeader();
                                                string state = stateModels.Find(m => m.StateName.Equals(selectedState)).StateCode;
                                                intent1.PutExtra("COUNTRY", countryCode1);
                                                intent1.PutExtra("STATECODE", state);
                                                StartActivityForResult(intent1, Constants.CITYCODEIDENTITY);
                                            }

                                            catch (Exception ex)
                                            {
                                                Android.Util.Log.Error("ERROR::", ex.Message);
                                                ExceptionHandler.Instance.HandleException(ex, Activity);
                                            }
                                        });
                                    }
                                    catch (ConnectivityException ex)
                                    {
                                        Activity.RunOnUiThread(() =>
                                        {
                                            Alert dialog = null;
                                            Utility.DismissProgressDialogWithOutHeader();
                                            // A connectivity failure while fetching states shows
                                            // an alert: "go to settings" opens the wireless
                                            // settings, and "retry" only closes the alert.
                                            dialog = new Alert(Activity, AlertType.ERROR, string.Empty,
                                                ex.Message, "go to settings", "retry", true);
                                            dialog.Click += (object o, EventArgs e1) =>
                                            {
                                                AlertResult result = (AlertResult)o;
                                                if (result == AlertResult.Positive)
                                                {
                                                    Activity.StartActivity(new Intent(Android.Provider.Settings.ActionWirelessSettings));
                                                }
                                                else
                                                {
                                                    dialog.Dismiss();
                                                }
                                            };
                                        });
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Error("ERROR::", ex.Message);
                                        ExceptionHandler.Instance.HandleException(ex, Activity);
                                    }
                                })));
                            }
                            else
                            {
                                string state = stateModels.Find(m => m.StateName.Equals(selectedState)).StateCode;
                                intent1.PutExtra("COUNTRY", countryCode1);
                                intent1.PutExtra("STATECODE", state);
                                StartActivityForResult(intent1, Constants.CITYCODEIDENTITY);
                            }
                            break;
                    }
                }

                catch (PCLServiceLib.ConnectivityException ex)
                {
                    // This catch sees only exceptions raised on the calling thread; failures on
                    // the worker thread are handled inside the queued callback.
                    Log.Error("ConnectivityException ERORR::", ex.Message);
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Toast.MakeText(Activity, ex.Message, ToastLength.Long).Show();

                    });
                }

                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }
        }
    }
}
