/*
 * Builds a survey and sends it to be created: a title, a date range, an anonymity switch, target
 * groups and up to nine questions with options. When the launching intent carries an
 * "EditActivitiData" JSON extra, it instead loads an existing survey from the local SQLite store
 * and sends only the rows that changed. The nested fragment keeps the questions in a list given to
 * SureryQuestionsDataAdapter and the chosen groups in AllGroupsDataAdapter, and SubmitSurvey_Click
 * reads both back to validate them. Sending runs on a thread-pool thread, and the reply comes back
 * through the VALSAVANSocketManager.OnCreateOrUpdatePulseResponse event, which the fragment
 * subscribes to just before the call and drops on the first reply or on destroy. On success the
 * fragment closes the activity and updates the local database and the static wall lists in
 * HomeFragment.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using System;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using Project9Android.Adapters;
using Project9Entities.Entities;
using Android.Graphics;
using Project9Android.Fragments;
using Project9Android.Models;
using Project9Android.Util;
using Newtonsoft.Json;
using Project9Entities.Helpers;
using Project9Android.LocalDB;
using Project9Entities.Exceptions;
using Project9Entities.OperationalEntities;
using Android.Content;
using System.Linq;
using System.Threading;
using Project9Entities;
using PCLServiceLib;
using Java.Util;
using Android;

namespace Project9Android.Activities
{
    /// <summary>
    /// Locked to portrait. AdjustPan makes the soft keyboard pan the layout instead of resizing it.
    /// </summary>
    [Activity(Label = "AddNewScheduleActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Theme = "@style/AppTheme", WindowSoftInputMode = SoftInput.AdjustPan)]
    public class AddSurveyActivity : BaseActivity
    {
        #region Public Methods

        /// <summary>
        /// The Home (up) item closes the activity, and any other item goes to the base handling. If
        /// closing throws, the exception handler runs and the base result is returned instead.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                switch (item.ItemId)
                {
                    case Android.Resource.Id.Home:
                        Finish();
                        return true;
                    default:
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
        /// Finish runs after the base back handling. Both steps share one catch, so a failure in
        /// the base call skips Finish and goes to the exception handler.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                Finish();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// The whole screen lives in the nested fragment. After the base setup, the activity only
        /// hands a new instance of it to SetFragmentToParentContainer.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetFragmentToParentContainer(new AddNewSurveyFragmentActivity());
        }


        #endregion
        #region Nested Types

        /// <summary>
        /// Receives date-picker results itself, because it passes itself as the listener to
        /// DatePickerDialogFragment. It also hands itself to SureryQuestionsDataAdapter.
        /// </summary>
        public class AddNewSurveyFragmentActivity : Fragments.BaseFragment, Android.App.DatePickerDialog.IOnDateSetListener
        {
            #region Variables
            /// <summary>
            /// Groups available to the user. They come from Utility.GetAllMyGroupsData or, if that
            /// yields nothing, from the "GroupsData" JSON preference. The list stays empty if both
            /// are missing.
            /// </summary>
            private List<Groups> structureBaseLevelData = new List<Groups>();
            /// <summary>
            /// Options and questions of the survey being edited, read from SQLite by the activity
            /// Id. Both stay null in create mode. Their RecordState values (Update, Delete) decide
            /// which rows SubmitSurvey_Click and CreateOrUpdatePulseResponse treat as changed or
            /// deleted.
            /// </summary>
            public List<OptionModel> optionsSqlite;
            public List<Question> questionsSqlite;
            /// <summary>
            /// Start and end of the survey window. Both start at DateTime.Now in OnActivityCreated
            /// and are later replaced by a picker choice or by the edited survey's stored dates.
            /// </summary>
            private DateTime fromDateTime;
            private DateTime toDateTime;
            /// <summary>
            /// Decides which date the next OnDateSet writes. "todate" targets toDateTime, and
            /// anything else targets fromDateTime, including "fromdate" and the initial empty
            /// string.
            /// </summary>
            private string fromDataOrToDate = string.Empty;
            /// <summary>
            /// Question models given to SureryQuestionsDataAdapter. PopulateSurveyDataEdit fills
            /// this list in edit mode, and SubmitSurvey_Click validates and converts it.
            /// </summary>
            private List<SurveyModel> surveryModelQuestionList = new List<SurveyModel>();
            private SureryQuestionsDataAdapter sureryQuestionsDataAdapter;
            /// <summary>
            /// Non-null only in edit mode. SubmitSurvey_Click and CreateOrUpdatePulseResponse both
            /// check it for null to choose between the create path and the update path.
            /// </summary>
            private Activity2PersonClientModel activity2PersonClientModel;
            /// <summary>
            /// Empty list given to the group adapter at start, so the group list shows only its
            /// footer until groups are chosen.
            /// </summary>
            List<Project9Entities.Entities.Groups> customClientGroupsModel = new List<Groups>();
            /// <summary>
            /// UserSelectedGroupsList on this adapter holds the current group selection, and it is
            /// what SubmitSurvey_Click sends. OnActivityResult, PopulateSurveyDataEdit and
            /// delete-all each replace it.
            /// </summary>
            private Project9Android.Adapters.AllGroupsDataAdapter allGroupsDataAdapter;
            #endregion
            #region Public Methods
            /// <summary>
            /// Only inflates the layout; all view lookups and wiring wait for OnActivityCreated. If
            /// inflation fails, the error is logged, handled, and null is returned.
            /// </summary>
            public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                View view = null;
                try
                {
                    view = inflater.Inflate(Resource.Layout.AddSurveyFragmentActivity, container, false);
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("error", ex.Message);
                    Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, Activity);
                }
                return view;
            }
            /// <summary>
            /// Detaches the response handler, so a reply raised after the fragment is destroyed no
            /// longer calls into it.
            /// </summary>
            public override void OnDestroy()
            {
                Project9Android.Util.VALSAVANSocketManager.OnCreateOrUpdatePulseResponse -= CreateOrUpdatePulseResponse;
                base.OnDestroy();
            }
            /// <summary>
            /// Sets up the whole screen in one pass: title and up button, group data, the submit
            /// tick, the date rows, the question list with its add footer, the group list with its
            /// select and delete-all footer, fonts, and finally edit-mode loading. Edit loading
            /// must stay last, because PopulateSurveyDataEdit overwrites the adapters, dates and
            /// texts set earlier.
            /// </summary>
            public override void OnActivityCreated(Bundle p0)
            {
                try
                {
                    base.OnActivityCreated(p0);
                    var baseActivity = (BaseActivity)Activity;
                    baseActivity.Title = "Survey";
                    baseActivity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                    structureBaseLevelData = Util.Utility.GetAllMyGroupsData();
                    // Falls back to the cached JSON when the group source returns null or an empty
                    // list. An empty preference leaves the list as it was.
                    if (structureBaseLevelData == null || structureBaseLevelData.Count <= 0)
                    {
                        var groupsData = Util.Utility.GetUserPreference("GroupsData");
                        if (!string.IsNullOrEmpty(groupsData))
                        {
                            structureBaseLevelData = JsonConvert.DeserializeObject<List<Groups>>(groupsData);
                        }
                    }
                    CurrentActivity = Activity;

                    // The imgFilter image serves as the submit control: it gets the tick drawable,
                    // is made visible, and tapping it runs SubmitSurvey_Click.
                    Activity.FindViewById<ImageView>(Resource.Id.imgFilter).SetImageResource(Resource.Drawable.Project9_Tick_NEW);
                    Activity.FindViewById<ImageView>(Resource.Id.imgFilter).Visibility = ViewStates.Visible;
                    Activity.FindViewById<ImageView>(Resource.Id.imgFilter).Click += delegate
                    {
                        SubmitSurvey_Click();
                    };
                    // Both dates default to today, so a new survey can be sent without opening a
                    // picker. The labels use the MM/dd/yy pattern: two-digit month, day and year.
                    fromDateTime = DateTime.Now;
                    toDateTime = DateTime.Now;
                    Activity.FindViewById<TextView>(Resource.Id.txtFromDateTime).Text = (DateTime.Now).ToString("MM/dd/yy");
                    Activity.FindViewById<TextView>(Resource.Id.txtToDateTime).Text = (DateTime.Now).ToString("MM/dd/yy");
                    Activity.FindViewById<LinearLayout>(Resource.Id.llFromDate).Click += FromDateTime_Click;
                    Activity.FindViewById<LinearLayout>(Resource.Id.llToDate).Click += ToDateTimeSelection_Click;
                    // Adds a footer below the questions whose txtAdd entry adds a question via
                    // AddSurveryQuestion_Click.
                    var li = GetLayoutInflater(p0);
                    View v = li.Inflate(Resource.Layout.ViewsDataFooterView, null);
                    Activity.FindViewById<ListView>(Resource.Id.lstSurveyQuestions).AddFooterView(v);
                    v.FindViewById<TextView>(Resource.Id.txtAdd).Click += AddSurveryQuestion_Click;
                    // The question adapter is created even while the list is empty, so
                    // AddSurveryQuestion_Click normally takes its non-null branch.
                    sureryQuestionsDataAdapter = new Project9Android.Adapters.SureryQuestionsDataAdapter(Activity as BaseActivity, surveryModelQuestionList, this);
                    Activity.FindViewById<ListView>(Resource.Id.lstSurveyQuestions).Adapter = sureryQuestionsDataAdapter;
                    Util.Utility.SetTypeFaceRobotoLight(Activity, Activity.FindViewById<TextView>(Resource.Id.txtFromDateTime), "", TypefaceStyle.Normal);
                    Util.Utility.SetTypeFaceRobotoLight(Activity, Activity.FindViewById<TextView>(Resource.Id.txtToDateTime), "", TypefaceStyle.Normal);
                    // Adds a second footer for the group list and relabels it "select group/team".
                    // Its txtAdd opens the group picker, and its llDeleteAll clears the selection.
                    var footer = li.Inflate(Resource.Layout.GroupFooterView, null);
                    var listView = Activity.FindViewById<ListView>(Resource.Id.lstUserSelectedGroups);
                    listView.AddFooterView(footer);
                    footer.FindViewById<TextView>(Resource.Id.txtAdd).Text = "select group/team";
                    footer.FindViewById<TextView>(Resource.Id.txtAdd).Click += AddSelectOrTeam_Click;
                    // Removing the handler before adding it keeps DeleteSelectedGroups_Click
                    // attached at most once.
                    footer.FindViewById<LinearLayout>(Resource.Id.llDeleteAll).Click -= DeleteSelectedGroups_Click;
                    footer.FindViewById<LinearLayout>(Resource.Id.llDeleteAll).Click += DeleteSelectedGroups_Click;
                    // Both branches bind the group list to a new AllGroupsDataAdapter over the
                    // empty customClientGroupsModel, whatever the number of available groups.
                    if (structureBaseLevelData != null && structureBaseLevelData.Count == 1)
                    {
                        allGroupsDataAdapter = new Project9Android.Adapters.AllGroupsDataAdapter(Activity as BaseActivity, customClientGroupsModel);
                        listView.Adapter = allGroupsDataAdapter;
                    }
                    else
                    {
                        allGroupsDataAdapter = new Project9Android.Adapters.AllGroupsDataAdapter(Activity as BaseActivity, customClientGroupsModel);
                        listView.Adapter = allGroupsDataAdapter;
                    }
                    Util.Utility.SetTypeFacePoppinsLight(Activity, v.FindViewById<TextView>(Resource.Id.txtAdd), TypefaceStyle.Normal);
                    Util.Utility.SetTypeFacePoppinsLight(Activity, footer.FindViewById<TextView>(Resource.Id.txtAdd), TypefaceStyle.Normal);
                    Util.Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.txtDescription), TypefaceStyle.Normal);
                    Util.Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<Button>(Resource.Id.btnAddNewSchedule), TypefaceStyle.Normal);
                    Util.Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.txtAddedGroups), TypefaceStyle.Normal);
                    Util.Utility.SetTypeFacePoppinsLight(Activity, v.FindViewById<TextView>(Resource.Id.txtAdd), TypefaceStyle.Normal);
                    Util.Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.txtFromDate), TypefaceStyle.Normal);
                    Util.Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.txtFromDateTime), TypefaceStyle.Normal);
                    Util.Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.txtToDate), TypefaceStyle.Normal);
                    Util.Utility.SetTypeFacePoppinsLight(Activity, Activity.FindViewById<TextView>(Resource.Id.txtToDateTime), TypefaceStyle.Normal);
                    // Edit mode starts here. The intent extra holds the survey as JSON, and its
                    // questions and options are reloaded from SQLite by Id. The add-question
                    // handler is detached, so no question can be added while editing, and the form
                    // is then filled from the stored data.
                    var editActivityData = Activity.Intent.GetStringExtra("EditActivitiData");
                    if (!string.IsNullOrEmpty(editActivityData))
                    {
                        activity2PersonClientModel = JsonConvert.DeserializeObject<Activity2PersonClientModel>(editActivityData);
                        optionsSqlite = Project9Android.LocalDB.SQLiteDB.Instance.GetOptions(activity2PersonClientModel.Id.ToString());
                        questionsSqlite = Project9Android.LocalDB.SQLiteDB.Instance.GetQuestions(activity2PersonClientModel.Id.ToString());
                        v.FindViewById<TextView>(Resource.Id.txtAdd).Click -= AddSurveryQuestion_Click;
                        baseActivity.Title = "UPDATE SURVEY";
                        this.PopulateSurveyDataEdit();
                    }
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }
            /// <summary>
            /// Handles the return from the group picker in two ways. First it reads the static
            /// SelectedGroupsList on FilterGroupsMainActivity; this happens before the result code
            /// is checked, so it also runs after a cancel. Then, for request 10021 with a non-zero
            /// result code, it reads the "GroupsData" extra.
            /// </summary>
            public override void OnActivityResult(int requestCode, int resultCode, Android.Content.Intent data)
            {
                base.OnActivityResult(requestCode, resultCode, data);
                try
                {
                    // AddSelectOrTeam_Click sets this static list to null before each launch, so a
                    // non-null value here belongs to the latest launch.
                    if (GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList != null)
                    {
                        // Keeps only groups whose F5 is the string "true". If the static list is
                        // set but no group passes, the method returns here and the request-code
                        // branch below is never reached.
                        var searchFilteredGroupsList9 = GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList.Where(m => !string.IsNullOrEmpty(m.F5) && m.F5.Equals("true")).ToList();
                        if (searchFilteredGroupsList9 == null || searchFilteredGroupsList9.Count <= 0)
                            return;
                        var selectedList = searchFilteredGroupsList9;
                        if (allGroupsDataAdapter == null)
                        {
                            allGroupsDataAdapter = new AllGroupsDataAdapter(Activity as BaseActivity, selectedList);
                            Activity.FindViewById<ListView>(Resource.Id.lstUserSelectedGroups).Adapter = allGroupsDataAdapter;
                        }
                        else
                        {
                            allGroupsDataAdapter.UserSelectedGroupsList = selectedList;
                            allGroupsDataAdapter.NotifyDataSetChanged();
                        }
                        // Any non-empty selection shows the delete-all row;
                        // DeleteSelectedGroups_Click hides it again.
                        Activity.FindViewById<LinearLayout>(Resource.Id.llDeleteAll).Visibility = ViewStates.Visible;
                    }

                    // A result code of 0 is Android's cancelled result, and nothing more is read
                    // then.
                    if (resultCode == 0)
                        return;
                    if (requestCode == 10021)
                    {
                        var selectedGroups = data.GetStringExtra("GroupsData");
                        if (!string.IsNullOrEmpty(selectedGroups))
                        {
                            var selectedGroupsList = JsonConvert.DeserializeObject<List<Groups>>(selectedGroups);
                            // Running the projection through ToList sets F1 to "true" on every
                            // deserialized group before the list is shown.
                            var tenentSelectedGroupsModel = selectedGroupsList.Select(m => m.F1 = "true").ToList();
                            if (allGroupsDataAdapter == null)
                            {
                                allGroupsDataAdapter = new AllGroupsDataAdapter(Activity as BaseActivity, selectedGroupsList);
                                Activity.FindViewById<ListView>(Resource.Id.lstUserSelectedGroups).Adapter = allGroupsDataAdapter;
                            }
                            else
                            {
                                allGroupsDataAdapter.UserSelectedGroupsList = selectedGroupsList;
                                allGroupsDataAdapter.NotifyDataSetChanged();
                            }
                            Activity.FindViewById<LinearLayout>(Resource.Id.llDeleteAll).Visibility = ViewStates.Visible;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }
            /// <summary>
            /// Stores the picker's own date (view.DateTime), not the separate year, month and day
            /// arguments. Which field receives it depends on fromDataOrToDate, which the click
            /// handler that opened the dialog has set.
            /// </summary>
            public void OnDateSet(Android.Widget.DatePicker view, int year, int monthOfYear, int dayOfMonth)
            {
                try
                {
                    if (!string.IsNullOrEmpty(fromDataOrToDate) && fromDataOrToDate.Equals("todate"))
                    {
                        toDateTime = view.DateTime;
                        Activity.FindViewById<TextView>(Resource.Id.txtToDateTime).Text = toDateTime.ToString("MM/dd/yy");
                    }
                    else
                    {
                        fromDateTime = view.DateTime;
                        Activity.FindViewById<TextView>(Resource.Id.txtFromDateTime).Text = fromDateTime.ToString("MM/dd/yy");
                    }
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR", ex.Message);
                    Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }
            /// <summary>
            /// Writes the server's questions and options to SQLite and stores the lists it gets
            /// back in HomeFragment's static QuestionsList and OptionsList. It then prunes those
            /// lists: a deleted question removes itself and every option whose QuestionId matches,
            /// and a deleted option is removed by its own Id. Errors go to the exception handler
            /// with no activity.
            /// </summary>
            public void PrepareAndUpdateActivityItem(Project9Entities.Helpers.ClientResponseHelper helper, List<Project9Entities.Entities.OptionModel> deletedOptions = null, List<Project9Entities.Entities.Question> deletedQuestion = null)
            {
                try
                {
                    var createdPulse = helper.Activity;
                    List<Question> createdQuestions = helper.Questions;
                    if (helper.Questions != null)
                    {
                        Project9Android.Fragments.HomeFragment.QuestionsList = Project9Android.LocalDB.SQLiteDB.Instance.UpdateAndInsertQuestions(helper.Questions);
                    }
                    if (helper.Options != null)
                    {
                        Project9Android.Fragments.HomeFragment.OptionsList = Project9Android.LocalDB.SQLiteDB.Instance.UpdateAndInsertOptions(helper.Options);
                    }

                    // Example: if deletedQuestion holds question Q, then Q and every option with
                    // QuestionId Q leave the static lists. An option listed in deletedOptions is
                    // removed afterwards even if its question stays.
                    if (deletedQuestion != null && deletedQuestion.Count > 0)
                    {
                        var serverQuestionIds = deletedQuestion.Select(m => m.Id).ToList();
                        if (serverQuestionIds != null && serverQuestionIds.Count > 0)
                        {
                            Project9Android.Fragments.HomeFragment.QuestionsList.RemoveAll(x => serverQuestionIds.Contains(x.Id));
                            Project9Android.Fragments.HomeFragment.OptionsList.RemoveAll(x => serverQuestionIds.Contains(x.QuestionId));
                        }
                    }
                    if (deletedOptions != null && deletedOptions.Count > 0)
                    {
                        var serverOptionIds = deletedOptions.Select(m => m.Id).ToList();

                        if (serverOptionIds != null && serverOptionIds.Count > 0)
                        {
                            Project9Android.Fragments.HomeFragment.OptionsList.RemoveAll(x => serverOptionIds.Contains(x.Id));
                        }
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, null);
                }
            }

            /// <summary>
            /// Marks the SQLite question whose Id matches the given model as Delete, so
            /// SubmitSurvey_Click later sends it among the deleted questions. It does nothing when
            /// the question list is empty, when not editing (questionsSqlite is null then), when
            /// item is null, or when no Id matches.
            /// </summary>
            public void UpdatedSurveyItems(Project9Android.Models.SurveyModel item = null)
            {
                try
                {
                    if (surveryModelQuestionList != null && surveryModelQuestionList.Count > 0)
                    {
                        if (questionsSqlite != null && questionsSqlite.Count > 0 && item != null)
                        {
                            var question = questionsSqlite.Where(m => m.Id.Equals(item.Id)).FirstOrDefault();
                            if (question != null)
                                question.RecordState = RecordState.Delete.ToString();
                        }
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Same as UpdatedSurveyItems, but for one option. The matching SQLite option gets
            /// RecordState Delete, which SubmitSurvey_Click reads for each question and
            /// CreateOrUpdatePulseResponse reads after an update.
            /// </summary>
            public void UpdatedSurveyOptions(Project9Android.Models.ChoiceModel item = null)
            {
                try
                {
                    if (surveryModelQuestionList != null && surveryModelQuestionList.Count > 0)
                    {
                        if (optionsSqlite != null && optionsSqlite.Count > 0 && item != null)
                        {

                            var option = optionsSqlite.Where(m => m.Id.Equals(item.Id)).FirstOrDefault();
                            if (option != null)
                                option.RecordState = RecordState.Delete.ToString();
                        }
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }
            #endregion

            #region Private Methods

            /// <summary>
            /// Asks for confirmation before clearing the groups. On Yes, the delete-all row is
            /// hidden and the adapter gets a fresh empty list, so SubmitSurvey_Click refuses to
            /// send until groups are picked again. Any other answer only dismisses the dialog.
            /// </summary>
            private void DeleteSelectedGroups_Click(object sender, EventArgs e)
            {
                try
                {
                    var deleteDialog = new Alert(Activity, AlertType.INFO, string.Empty, "do want delete all groups?", "Yes", "No", true);
                    deleteDialog.Click += (o, args) =>
                    {
                        var result = (AlertResult)o;
                        if (result == AlertResult.Yes)
                        {
                            Activity.FindViewById<LinearLayout>(Resource.Id.llDeleteAll).Visibility = ViewStates.Gone;
                            allGroupsDataAdapter.UserSelectedGroupsList = new List<Groups>();
                            deleteDialog.Dismiss();
                            allGroupsDataAdapter.NotifyDataSetChanged();
                            return;
                        }
                        deleteDialog.Dismiss();
                    };
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Copies the edited survey into the form. A null stored date keeps the current value
            /// (today). The date labels show the stored nullable values in their default text form
            /// rather than MM/dd/yy, which gives an empty label for a null date.
            /// </summary>
            private void PopulateSurveyDataEdit()
            {
                try
                {
                    Activity.FindViewById<TextView>(Resource.Id.txtDescription).Text = activity2PersonClientModel.RelevantDataTitle;
                    fromDateTime = activity2PersonClientModel.FromDateTime == null ? fromDateTime : activity2PersonClientModel.FromDateTime.Value;
                    toDateTime = activity2PersonClientModel.ToDateTime == null ? toDateTime : activity2PersonClientModel.ToDateTime.Value;
                    Activity.FindViewById<TextView>(Resource.Id.txtFromDateTime).Text = activity2PersonClientModel.FromDateTime.ToString();
                    Activity.FindViewById<TextView>(Resource.Id.txtToDateTime).Text = activity2PersonClientModel.ToDateTime.ToString();
                    Activity.FindViewById<Switch>(Resource.Id.switchAnonymous).Checked = activity2PersonClientModel.IsAnonymous;
                    // GroupInfo is a JSON list, and each entry becomes a Groups item whose F6 is
                    // "HIERARCHY" when IsHierarchy is set. SubmitSurvey_Click turns F6 back into
                    // IsHierarchy, so both sides must use the same marker. A GroupId that is not a
                    // valid GUID makes the Guid constructor throw, and filling stops in the catch
                    // below.
                    if (activity2PersonClientModel != null && !string.IsNullOrEmpty(activity2PersonClientModel.GroupInfo))
                    {
                        var groupInfo2ModelList = JsonConvert.DeserializeObject<List<GroupInfo2Model>>(activity2PersonClientModel.GroupInfo);
                        if (groupInfo2ModelList != null && groupInfo2ModelList.Count > 0)
                        {
                            List<Groups> SelectedGroups = new List<Groups>();
                            foreach (var item in groupInfo2ModelList)
                            {
                                Groups groupItem = new Project9Entities.Entities.Groups();
                                groupItem.Id = new Guid(item.GroupId);
                                groupItem.F6 = item.IsHierarchy ? "HIERARCHY" : string.Empty;
                                groupItem.Name = item.GroupName;
                                SelectedGroups.Add(groupItem);
                            }
                            var listView = Activity.FindViewById<ListView>(Resource.Id.lstUserSelectedGroups);
                            allGroupsDataAdapter = new AllGroupsDataAdapter(Activity as BaseActivity, SelectedGroups);
                            listView.Adapter = allGroupsDataAdapter;
                            Activity.FindViewById<LinearLayout>(Resource.Id.llDeleteAll).Visibility = ViewStates.Visible;
                        }
                    }

                    // Rebuilds one SurveyModel per stored question, with IsEditMode set and
                    // RecordState copied. Each model gets the stored options whose QuestionId
                    // equals that question's Id.
                    if (questionsSqlite != null && questionsSqlite.Count > 0)
                    {
                        foreach (var item in questionsSqlite)
                        {
                            var innerOption = new Project9Android.Models.SurveyModel();
                            innerOption.IsEditMode = true;
                            innerOption.SurveyType = item.AnswerType;
                            innerOption.Id = item.Id;
                            innerOption.RecordState = item.RecordState;
                            innerOption.SurveyQuestionTitle = item.Title;
                            var itemOptions = optionsSqlite.Where(m => m.QuestionId == item.Id).ToList();

                            foreach (var optionItem in itemOptions)
                            {
                                // IsMultiChoice is false only when AnswerType is non-empty and not
                                // "multiple". For example, "single" gives false, while "multiple",
                                // null or an empty string give true.
                                var choiceModel = new Project9Android.Models.ChoiceModel
                                {
                                    IsEditMode = true,
                                    Id = optionItem.Id,
                                    OptionContent = optionItem.Name,
                                    RecordState = optionItem.RecordState,
                                    IsMultiChoice = (!string.IsNullOrEmpty(item.AnswerType) && !item.AnswerType.Equals("multiple")) ? false : true,
                                    IsSelected = optionItem.isAnswer
                                };
                                if (innerOption.InnerOptions == null)
                                {
                                    innerOption.InnerOptions = new List<ChoiceModel>();
                                }
                                innerOption.InnerOptions.Add(choiceModel);
                            }
                            // Appends to the existing list, and the adapter is rebuilt over that
                            // list once all questions are in.
                            surveryModelQuestionList.Add(innerOption);
                        }
                        sureryQuestionsDataAdapter = new Project9Android.Adapters.SureryQuestionsDataAdapter(Activity as BaseActivity, surveryModelQuestionList, this);
                        Activity.FindViewById<ListView>(Resource.Id.lstSurveyQuestions).Adapter = sureryQuestionsDataAdapter;
                    }

                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }


            /// <summary>
            /// Adds a blank question only after checks in this order: fewer than nine questions,
            /// every existing question holds more than one option entry, and no two non-empty
            /// titles match ignoring case. For example, with questions holding 3 and 1 options, the
            /// second fails and a toast asks for two options.
            /// </summary>
            private void AddSurveryQuestion_Click(object sender, EventArgs e)
            {
                try
                {
                    // At nine questions a toast is shown and nothing is added, which caps the list
                    // at nine.
                    if (sureryQuestionsDataAdapter != null && sureryQuestionsDataAdapter.SurveyQuetionsList.Count >= 9)
                    {
                        Android.Widget.Toast.MakeText(Activity, "You can't add more than 9 questions", Android.Widget.ToastLength.Long).Show();
                    }
                    else
                    {
                        if (sureryQuestionsDataAdapter == null)
                        {
                            surveryModelQuestionList = new List<SurveyModel>() { new SurveyModel() };
                            sureryQuestionsDataAdapter = new Project9Android.Adapters.SureryQuestionsDataAdapter(Activity as BaseActivity, surveryModelQuestionList, this);
                            Activity.FindViewById<ListView>(Resource.Id.lstSurveyQuestions).Adapter = sureryQuestionsDataAdapter;
                        }
                        else
                        {
                            if (sureryQuestionsDataAdapter.SurveyQuetionsList != null && sureryQuestionsDataAdapter.SurveyQuetionsList.Count > 0)
                            {
                                // Collects questions whose InnerOptions is null or holds at most
                                // one entry; any hit blocks the new question. This counts entries
                                // whether blank or not, whereas submitting counts only options
                                // with non-empty text.
                                var checkAny = sureryQuestionsDataAdapter.SurveyQuetionsList.Where(m => m.InnerOptions == null || !(m.InnerOptions.Count > 1)).ToList().Select(t => t.InnerOptions).ToList();
                                if (checkAny == null || checkAny.Count > 0)
                                {
                                    Android.Widget.Toast.MakeText(Activity, "Please enter atleast 2 options to add next question", Android.Widget.ToastLength.Long).Show();
                                    return;
                                }

                                foreach (var lastData in sureryQuestionsDataAdapter.SurveyQuetionsList)
                                {
                                    // For each question, counts the non-empty titles equal to its
                                    // title after ToLower. "Mood" and "mood" give a count of 2 and
                                    // block the add.
                                    var count = sureryQuestionsDataAdapter.SurveyQuetionsList.Where(m => !string.IsNullOrEmpty(m.SurveyQuestionTitle)).Where(n => n.SurveyQuestionTitle.ToLower().Equals(lastData.SurveyQuestionTitle.ToLower())).Count();
                                    if (count > 1)
                                    {
                                        Android.Widget.Toast.MakeText(Activity, "Please provide unique survey question", Android.Widget.ToastLength.Long).Show();
                                        return;
                                    }
                                }
                            }
                            // New questions start as "multiple", the same AnswerType that gives
                            // IsMultiChoice true when a stored survey is loaded.
                            var surveyModel = new SurveyModel();
                            surveyModel.SurveyType = "multiple";
                            sureryQuestionsDataAdapter.SurveyQuetionsList.Add(surveyModel);
                            sureryQuestionsDataAdapter.NotifyDataSetChanged();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Validates the form, builds an ActivityHelperModel and sends it. Checks run in this
            /// order: network, groups, title, dates, then the per-question rules. Any failing check
            /// shows a toast and returns before anything is sent. In create mode every question and
            /// its non-empty options are sent; in edit mode only changed rows are sent.
            /// </summary>
            private void SubmitSurvey_Click()
            {
                try
                {
                    if (!Utility.ISNETWORKAVAILABLE)
                    {
                        Utility.ShowNoNetWorkDialog(Activity);
                        return;
                    }
                    if (allGroupsDataAdapter == null || allGroupsDataAdapter.UserSelectedGroupsList == null || allGroupsDataAdapter.UserSelectedGroupsList.Count <= 0)
                    {
                        Android.Widget.Toast.MakeText(Activity, "Please select group to send", Android.Widget.ToastLength.Long).Show();
                        return;
                    }
                    var title = Activity.FindViewById<TextView>(Resource.Id.txtDescription).Text;
                    if (string.IsNullOrEmpty(title))
                    {
                        Android.Widget.Toast.MakeText(Activity, "Please enter survey title", Android.Widget.ToastLength.Long).Show();
                        return;
                    }
                    // Rejects a date whose default string form equals the literal for an unset
                    // DateTime.
                    if (fromDateTime.ToString() == "01/01/0001 00:00:00")
                    {
                        Android.Widget.Toast.MakeText(Activity, "please select Fromdate", Android.Widget.ToastLength.Long).Show();
                        return;
                    }
                    if (toDateTime.ToString() == "01/01/0001 00:00:00")
                    {
                        Android.Widget.Toast.MakeText(Activity, "please select Todate", Android.Widget.ToastLength.Long).Show();
                        return;
                    }
                    // Converts the selected groups back to GroupInfo2Model. IsHierarchy is true
                    // only when F6 is exactly "HIERARCHY", the marker PopulateSurveyDataEdit
                    // writes.
                    List<GroupInfo2Model> groupList = new List<GroupInfo2Model>();
                    foreach (var item in allGroupsDataAdapter.UserSelectedGroupsList)
                    {
                        var newUserGroup = new GroupInfo2Model()
                        {
                            GroupId = item.Id.ToString(),
                            IsHierarchy = (!string.IsNullOrEmpty(item.F6) && item.F6.Equals("HIERARCHY")) ? true : false,
                            GroupName = item.Name
                        };
                        groupList.Add(newUserGroup);
                    }

                    var survey = new ActivityHelperModel();
                    survey.Activity = new Activity2Person();
                    survey.Activity.ActionType = ActivityType.SurveyCreated.ToString();
                    // In edit mode the request carries the existing activity's Id and
                    // CreatedDateTime; in create mode both keep their defaults.
                    if (activity2PersonClientModel != null)
                    {
                        survey.Activity.Id = activity2PersonClientModel.Id;
                        survey.Activity.CreatedDateTime = activity2PersonClientModel.CreatedDateTime;
                    }
                    survey.Activity.RelevantDataTitle = title;
                    survey.Activity.FromDateTime = fromDateTime;
                    survey.Activity.ToDateTime = toDateTime;

                    // The stored UserUniqueId must parse as a GUID. Otherwise the constructor
                    // throws, and the outer catch handles it before any request is made.
                    survey.Activity.CreatedByPersonId = new Guid(Util.Utility.GetUserPreference("UserUniqueId"));
                    survey.Activity.CreatedByPersonName = Util.Utility.GetUserPreference("UserName");
                    survey.Activity.GroupInfo = groupList;
                    survey.Activity.IsAnonymous = Activity.FindViewById<Switch>(Resource.Id.switchAnonymous).Checked;

                    survey.Activity.ActionType = ActivityType.SurveyCreated.ToString();
                    survey.Options = new List<OptionModel>();
                    survey.Questions = new List<Question>();
                    // Create mode requires a title and at least two non-empty options for each
                    // question, plus unique titles. Options go into one flat list with the
                    // question title in F1 and no QuestionId, so within this request F1 is what
                    // ties an option to its question.
                    if (activity2PersonClientModel == null)
                    {
                        if (surveryModelQuestionList != null && surveryModelQuestionList.Count > 0)
                        {
                            foreach (var item in surveryModelQuestionList)
                            {
                                if (string.IsNullOrEmpty(item.SurveyQuestionTitle))
                                {
                                    Android.Widget.Toast.MakeText(Activity, "Please enter atleast 1 question", Android.Widget.ToastLength.Long).Show();
                                    return;
                                }
                                if (item.InnerOptions == null || item.InnerOptions.Count <= 0 || item.InnerOptions.Where(m => !string.IsNullOrEmpty(m.OptionContent)).Count() < 2)
                                {
                                    Android.Widget.Toast.MakeText(Activity, "Please enter at least 2 options for survey question : " + item.SurveyQuestionTitle, Android.Widget.ToastLength.Long).Show();
                                    return;
                                }

                                int count = sureryQuestionsDataAdapter.SurveyQuetionsList.Where(m => !string.IsNullOrEmpty(m.SurveyQuestionTitle)).Where(n => n.SurveyQuestionTitle.ToLower().Equals(item.SurveyQuestionTitle.ToLower())).Count();
                                if (count > 1)
                                {
                                    Android.Widget.Toast.MakeText(Activity, "Please provide unique survey question", Android.Widget.ToastLength.Long).Show();
                                    return;
                                }
                                var question = new Question()
                                {
                                    Title = item.SurveyQuestionTitle,
                                    AnswerType = item.SurveyType,
                                    Id = item.Id
                                };

                                foreach (var options in item.InnerOptions)
                                {
                                    if (!string.IsNullOrEmpty(options.OptionContent))
                                    {
                                        var option = new OptionModel()
                                        {
                                            Name = options.OptionContent,
                                            F1 = question.Title,
                                            isAnswer = options.IsSelected
                                        };
                                        survey.Options.Add(option);
                                    }
                                }
                                survey.Questions.Add(question);
                            }
                        }
                        else
                        {
                            // An empty question list stops the create path; edit mode has no such
                            // check.
                            Android.Widget.Toast.MakeText(Activity, "Provide at least 1 question", Android.Widget.ToastLength.Long).Show();
                            return;
                        }
                    }
                    else
                    {

                        // Edit mode re-validates every question but sends only some rows:
                        // questions marked Update, the Delete-marked options of each question,
                        // questions with an empty Id as new questions, and options with an empty
                        // Id as new options. Stored questions and options that are unchanged are
                        // not added.
                        foreach (var question in surveryModelQuestionList)
                        {
                            if (string.IsNullOrEmpty(question.SurveyQuestionTitle))
                            {
                                Android.Widget.Toast.MakeText(Activity, "Please enter survey title", Android.Widget.ToastLength.Long).Show();
                                return;
                            }
                            if (question.InnerOptions == null || question.InnerOptions.Count <= 0 || question.InnerOptions.Where(m => !string.IsNullOrEmpty(m.OptionContent)).Count() < 2)
                            {
                                Android.Widget.Toast.MakeText(Activity, "Please enter at least 2 options for survey question : " + question.SurveyQuestionTitle, Android.Widget.ToastLength.Long).Show();
                                return;
                            }
                            // Only a RecordState equal to the text of RecordState.Update triggers
                            // this. The stored SQLite question object is modified in place and
                            // added to the request.
                            if (!string.IsNullOrEmpty(question.RecordState) && question.RecordState.Equals(RecordState.Update.ToString()))
                            {
                                //update question
                                var curQuestion = questionsSqlite.Where(m => m.Id.Equals(question.Id)).FirstOrDefault();
                                if (curQuestion != null)
                                {
                                    curQuestion.Title = question.SurveyQuestionTitle;
                                    curQuestion.AnswerType = question.SurveyType;
                                    survey.Questions.Add(curQuestion);
                                }
                            }
                            if (optionsSqlite != null && optionsSqlite.Count > 0)
                            {
                                var curOption = optionsSqlite.Where(m => m.QuestionId == question.Id && !string.IsNullOrEmpty(m.RecordState) && m.RecordState.Equals(RecordState.Delete.ToString())).ToList();
                                if (curOption != null && curOption.Count > 0)
                                {
                                    // Every option of this question marked Delete gets the question's
                                    // title written into F1 before it is added to the request.
                                    var deletedOptions = curOption.Select(m => m.F1 = question.SurveyQuestionTitle).ToList();
                                    survey.Options.AddRange(curOption);
                                }
                            }
                            // A question whose Id is Guid.Empty is sent as a new Question. Its new
                            // options below get QuestionId Guid.Empty as well and carry the
                            // question title in F1.
                            if (question.Id == Guid.Empty)
                            {
                                var que = new Question()
                                {
                                    Title = question.SurveyQuestionTitle,
                                    AnswerType = question.SurveyType
                                };
                                survey.Questions.Add(que);
                            }


                            foreach (var options in question.InnerOptions)
                            {
                                if (!string.IsNullOrEmpty(options.OptionContent) && options.Id == Guid.Empty)
                                {
                                    var option = new OptionModel()
                                    {
                                        isAnswer = options.IsSelected,
                                        QuestionId = question.Id,
                                        F1 = question.SurveyQuestionTitle,
                                        Name = options.OptionContent
                                    };
                                    survey.Options.Add(option);
                                }
                            }
                        }
                        // After the loop, every stored question marked Delete (see
                        // UpdatedSurveyItems) is appended to the request.
                        if (questionsSqlite != null && questionsSqlite.Count > 0)
                        {
                            var deletedQuestionItems = questionsSqlite.Where(m => !string.IsNullOrEmpty(m.RecordState) && m.RecordState.Equals(RecordState.Delete.ToString())).ToList();
                            if (deletedQuestionItems != null && deletedQuestionItems.Count > 0)
                            {
                                survey.Questions.AddRange(deletedQuestionItems);
                            }
                        }
                    }
                    // The progress dialog stays up until CreateOrUpdatePulseResponse dismisses it.
                    // Removing the handler before adding it keeps a single subscription even after
                    // repeated taps.
                    Utility.ShowProgressDialogWithOutHeader(Activity, "Saving...", "");
                    Util.VALSAVANSocketManager.OnCreateOrUpdatePulseResponse -= CreateOrUpdatePulseResponse;
                    Util.VALSAVANSocketManager.OnCreateOrUpdatePulseResponse += CreateOrUpdatePulseResponse;
                    // The call runs on a thread-pool thread without being awaited. Its outcome is
                    // delivered through OnCreateOrUpdatePulseResponse, not by this call.
                    ThreadPool.QueueUserWorkItem(t =>
                    {
                        try
                        {
                            Utility.MainConnection.CreateOrUpdatePulseAsync(survey);
                        }
                        catch (Exception ex)
                        {
                            Android.Util.Log.Error("ERROR::", ex.Message);
                            Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, Activity);
                        }
                    });
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }
            /// <summary>
            /// Handles the server reply. The handler unsubscribes itself first, so it runs once per
            /// submit, and all UI work is posted with RunOnUiThread. A server error is rethrown so
            /// the typed catches below can map it to a message; every path dismisses the progress
            /// dialog.
            /// </summary>
            private void CreateOrUpdatePulseResponse(Exception serverEx, ClientResponseHelper responseData, Project9Entities.Entities.Message e)
            {
                try
                {
                    Project9Android.Util.VALSAVANSocketManager.OnCreateOrUpdatePulseResponse -= CreateOrUpdatePulseResponse;
                    if (serverEx != null)
                    {
                        throw serverEx;
                    }
                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            Project9Android.Util.Utility.DismissProgressDialogWithOutHeader();
                            // A null response shows a message and returns before Finish, so the
                            // activity stays open with its form.
                            if (responseData == null)
                            {
                                Project9Android.Util.Utility.ShowDebugMessage("Something went wrong,Unable to publish the Survey. Please try again later.", Activity);
                                return;
                            }
                            // Flags the wall for refresh, then closes this screen. The steps after
                            // Finish still run and use the Activity reference as context for
                            // messages.
                            HomeFragment.MainWallsFragment.IsUpdatedWall = true;
                            Activity.Finish();
                            // Create mode: the new activity is stored in SQLite, inserted at the
                            // top of HomeFragment's wall list, and its questions and options are
                            // passed to the main wall fragment's PrepareAndUpdateActivityItem.
                            if (activity2PersonClientModel == null)
                            {
                                Utility.ShowDebugMessage("Survey created Successfully.", Activity);
                                SQLiteDB.Instance.InsertActivity2PersonClient(responseData);
                                HomeFragment.HomeWallActivity2PersonsData.Insert(0, responseData.Activity);
                                HomeFragment.MainWallsFragment.PrepareAndUpdateActivityItem(responseData, responseData.Options, responseData.Questions);
                            }
                            else
                            {
                                //after updating
                                Util.Utility.ShowDebugMessage("Survey updated Successfully.", Activity);
                                var optionList = optionsSqlite.Where(m => !string.IsNullOrEmpty(m.RecordState) && m.RecordState.Equals(RecordState.Delete.ToString())).ToList();
                                var deletedQuestionItems = questionsSqlite.Where(m => !string.IsNullOrEmpty(m.RecordState) && m.RecordState.Equals(RecordState.Delete.ToString())).ToList();
                                // Update mode replaces the stored row, then swaps the wall list
                                // entry with the same Id in place so it keeps its position. For
                                // example, an item at index 4 is removed and the response is
                                // inserted at index 4.
                                var isUpdate = SQLiteDB.Instance.DeleteAndInsertActivity2PersonClient(new List<Activity2PersonClientModel>() { responseData.Activity });
                                var resultIndex = HomeFragment.HomeWallActivity2PersonsData.FindIndex(x => x.Id == activity2PersonClientModel.Id);
                                if (resultIndex != -1)
                                {
                                    HomeFragment.HomeWallActivity2PersonsData.RemoveAt(resultIndex);
                                    HomeFragment.HomeWallActivity2PersonsData.Insert(resultIndex, responseData.Activity);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Project9Android.Util.Utility.DismissProgressDialogWithOutHeader();
                            Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, Activity);
                        }
                    });
                }
                catch (InternalCommunicationException internalCommunicationEx)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Project9Android.Util.Utility.DismissProgressDialogWithOutHeader();
                        Util.Utility.ShowDebugMessage(internalCommunicationEx.Message, Activity);
                    });

                }
                catch (ConnectivityException connectEx)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Project9Android.Util.Utility.DismissProgressDialogWithOutHeader();
                        Util.Utility.ShowDebugMessage(connectEx.Message, Activity);
                    });
                }
                catch (NoDataFoundException)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Project9Android.Util.Utility.DismissProgressDialogWithOutHeader();
                        Util.Utility.ShowDebugMessage("This item has been deleted. You can not perform any operation on this", Activity);
                    });
                }
                catch (BadRequestException badRequest)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Project9Android.Util.Utility.DismissProgressDialogWithOutHeader();
                        Util.Utility.ShowDebugMessage(badRequest.Message, Activity);
                    });
                }
                catch (InvalidUserException)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Project9Android.Util.Utility.DismissProgressDialogWithOutHeader();
                        Util.Utility.ShowInvalidUserException(Activity);
                    });
                }
                catch (TokenException)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Project9Android.Util.Utility.DismissProgressDialogWithOutHeader();
                        Util.Utility.ShowDebugMessage("Invalid Token.", Activity);
                    });
                }
                catch (Project9Entities.Exceptions.ForbiddenException)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Project9Android.Util.Utility.DismissProgressDialogWithOutHeader();
                        Util.Utility.ShowDebugMessage("Forbidden Exception.", Activity);
                    });
                }
                catch (Exception ex)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Project9Android.Util.Utility.DismissProgressDialogWithOutHeader();
                        Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, Activity);
                        Util.Utility.ShowDebugMessage(ex.Message, Activity);
                    });
                }
            }

            /// <summary>
            /// Sets the flag before showing the dialog so that OnDateSet writes the end date. The
            /// picker opens at today, not at the date already chosen.
            /// </summary>
            private void ToDateTimeSelection_Click(object sender, EventArgs e)
            {
                try
                {
                    fromDataOrToDate = "todate";
                    Android.Support.V4.App.FragmentManager manager = this.Activity.SupportFragmentManager;
                    var dialog = new DatePickerDialogFragment(Activity, DateTime.Now, this, "todate");
                    dialog.Show(manager, "date");
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("Error", ex.Message);
                    Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Works like the end-date handler but sets "fromdate", so OnDateSet writes the start
            /// date.
            /// </summary>
            private void FromDateTime_Click(object sender, EventArgs e)
            {
                try
                {
                    fromDataOrToDate = "fromdate";
                    Android.Support.V4.App.FragmentManager manager = this.Activity.SupportFragmentManager;
                    var dialog = new DatePickerDialogFragment(Activity, DateTime.Now, this, "fromdate");
                    dialog.Show(manager, "date");
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("Error", ex.Message);
                    Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }
            /// <summary>
            /// Opens GroupsFilterActivity with request code 10021, which OnActivityResult checks,
            /// passing the current selection as JSON when there is one. The picker's static lists
            /// and hierarchy flag are reset first, so a selection left from an earlier launch is
            /// not read back.
            /// </summary>
            private void AddSelectOrTeam_Click(object sender, EventArgs e)
            {
                try
                {
                    var intent = new Intent(Activity, typeof(GroupsFilterActivity));
                    if (allGroupsDataAdapter != null && allGroupsDataAdapter.UserSelectedGroupsList.Count > 0)
                    {
                        intent.PutExtra("GroupsData", JsonConvert.SerializeObject(allGroupsDataAdapter.UserSelectedGroupsList));
                    }
                    GroupsFilterActivity.FilterGroupsMainActivity.TempGroupsList = null;
                    GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList = null;
                    GroupsFilterActivity.FilterGroupsMainActivity.IsEntireHierarchy = false;
                    intent.PutExtra("ShowSelectionInGroups", "ShowSelectionInGroups");
                    StartActivityForResult(intent, 10021);
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }
            #endregion
        }
        #endregion
    }
}
