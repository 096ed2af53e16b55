/*
 * Shows a form for creating or editing a scheduled event. The activity only places
 * AddNewScheduleFragmentActivity in its container and closes on Home or Back. The fragment opens
 * in edit mode when the launching intent carries an "EditActivitiData" JSON payload, and it
 * gathers target groups through GroupsFilterActivity and dates through picker dialogs. On the
 * check icon it validates the input, builds an ActivityHelperModel and sends it with
 * CreateOrUpdatePulseAsync, listening on the static
 * VALSAVANSocketManager.OnCreateOrUpdatePulseResponse event for the reply. A successful reply
 * updates the shared HomeFragment wall list and the local SQLite copy, then closes the screen; the
 * field activity2Person decides between create (null) and update throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Content.PM;
using Android.Content;
using Android.Widget;
using Android.Support.V4.App;
using Android.Graphics;
using Android.Util;

using Project9Android.Util;
using Project9Android.Adapters;
using Project9Android.Fragments;

using Project9Entities;
using Project9Entities.OperationalEntities;
using Newtonsoft.Json;
using Project9Entities.Exceptions;
using Project9Entities.Helpers;
using Project9Entities.Entities;
using PCLServiceLib;
using Project9Android.LocalDB;

namespace Project9Android.Activities
{
    [Activity(Label = "AddNewScheduleActivity", WindowSoftInputMode = SoftInput.AdjustPan, Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AddNewScheduleActivity : BaseActivity
    {
        /// <summary>
        /// Handles the action bar's up arrow by closing this activity; any other item goes to the
        /// base class.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                int id = item.ItemId;
                if (id == Android.Resource.Id.Home)
                {
                    this.Finish();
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
            // Reached only after an exception has been handled, so the item still gets default
            // handling.
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Raises the back pressed event.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                // Finish is called after the base back handling so the activity is closed even if
                // the base call leaves it open.
                base.OnBackPressed();
                this.Finish();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The whole form lives in the nested fragment; the activity itself holds no state.
            SetFragmentToParentContainer(new AddNewScheduleFragmentActivity());
        }
        /// <summary>
        /// Does the form's work and receives date picker results through
        /// IOnDateSetListener.OnDateSet, since it is passed as the listener to
        /// DatePickerDialogFragment.
        /// </summary>
        public class AddNewScheduleFragmentActivity : BaseFragment, Android.App.DatePickerDialog.IOnDateSetListener
        {
            /// <summary>
            /// Filled from Utility.GetAllMyGroupsData when the form is set up; it is only read to
            /// check its count.
            /// </summary>
            private List<Groups> structureBaseLevelData = new List<Groups>();
            /// <summary>
            /// Set to "fromdate" or "todate" just before a picker opens, so OnDateSet knows which
            /// field the picked date belongs to.
            /// </summary>
            private string fromDataOrToDate = string.Empty;
            /// <summary>
            /// Stays at the DateTime default until OnActivityCreated sets it to now; an edit
            /// payload or the picker can then replace it.
            /// </summary>
            private DateTime fromDateTime = new DateTime();
            private DateTime toDateTime = new DateTime();
            /// <summary>
            /// Null when creating a new event; holds the deserialized event when editing.
            /// CreateOrUpdateNewSchedule and CreateOrUpdatePulseResponse both branch on it.
            /// </summary>
            private Activity2PersonClientModel activity2Person = null;
            /// <summary>
            /// Its UserSelectedGroupsList is the group selection that gets sent. It is replaced or
            /// refreshed by OnActivityResult, PopulateAnnouncementDataFroEdit and the delete
            /// action.
            /// </summary>
            private AllGroupsDataAdapter allGroupsDataAdapter;
            /// <summary>
            /// An empty list that the adapter is first bound to, before any groups are picked.
            /// </summary>
            private List<Groups> customClientGroupsModel = new List<Groups>();

            /// <summary>
            /// If inflation throws, the error is logged and reported, and a null view is returned.
            /// </summary>
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {

                View view = null;

                try
                {
                    view = inflater.Inflate(Resource.Layout.AddssAnnouncementLayout, container, false);
                }
                catch (Exception ex)
                {
                    Log.Error("error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }

                return view;
            }

            /// <summary>
            /// Drops the response handler so a reply that arrives after the fragment is gone is not
            /// delivered to it.
            /// </summary>
            public override void OnDestroy()
            {
                VALSAVANSocketManager.OnCreateOrUpdatePulseResponse -= CreateOrUpdatePulseResponse;
                base.OnDestroy();
            }

            /// <summary>
            /// Sets up the form. All views are looked up through the hosting activity, so this runs
            /// after the fragment's layout is attached. An exception at any step is reported, and
            /// the steps after it are skipped.
            /// </summary>
            public override void OnActivityCreated(Bundle p0)
            {

                try
                {
                    base.OnActivityCreated(p0);

                    // The hosting activity is expected to be a BaseActivity; the title and action
                    // bar calls rely on that.
                    BaseActivity baseAct = this.Activity as BaseActivity;
                    baseAct.Title = "Event";
                    baseAct.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                    // Shares this fragment's activity through a static on BaseFragment for code
                    // elsewhere.
                    BaseFragment.CurrentActivity = this.Activity;

                    this.Activity.FindViewById<ImageView>(Resource.Id.imgOption).SetImageResource(Resource.Drawable.ic_checkRight);
                    this.Activity.FindViewById<ImageView>(Resource.Id.imgOption).Visibility = ViewStates.Visible;
                    // The action bar check icon is the save trigger for the whole form.
                    this.Activity.FindViewById<ImageView>(Resource.Id.imgOption).Click += (sender, eve) =>
                    {
                        CreateOrUpdateNewSchedule();
                    };

                    // Both dates default to now, so a new event passes the date checks in
                    // CreateOrUpdateNewSchedule even if no picker is opened.
                    fromDateTime = DateTime.Now;
                    toDateTime = DateTime.Now;

                    structureBaseLevelData = Utility.GetAllMyGroupsData();

                    this.Activity.FindViewById<TextView>(Resource.Id.txtFromDate).Text = DateTime.Now.ToString("MM/dd/yy");
                    this.Activity.FindViewById<TextView>(Resource.Id.txtToDate).Text = DateTime.Now.ToString("MM/dd/yy");


                    this.Activity.FindViewById<LinearLayout>(Resource.Id.layoutFromDate).Click += FromDateTime_Click;
                    this.Activity.FindViewById<LinearLayout>(Resource.Id.layoutToDate).Click += ToDateTimeSelection_Click;
                    this.Activity.FindViewById<Switch>(Resource.Id.switchAnonymous).CheckedChange += Switch1_CheckedChange;

                    Utility.SetTypeFaceRobotoLight(base.Activity, this.Activity.FindViewById<EditText>(Resource.Id.txtTitle), "", TypefaceStyle.Normal);
                    Utility.SetTypeFaceRobotoLight(base.Activity, this.Activity.FindViewById<TextView>(Resource.Id.txtFromDate), "", TypefaceStyle.Normal);
                    Utility.SetTypeFaceRobotoLight(base.Activity, this.Activity.FindViewById<TextView>(Resource.Id.txtToDate), "", TypefaceStyle.Normal);
                    Utility.SetTypeFaceRobotoLight(base.Activity, this.Activity.FindViewById<EditText>(Resource.Id.txtDescription), "", TypefaceStyle.Normal);
                    Utility.SetTypeFaceRobotoLight(base.Activity, this.Activity.FindViewById<TextView>(Resource.Id.txtAnonymous), "", TypefaceStyle.Normal);
                    Utility.SetTypeFaceRobotoLight(base.Activity, this.Activity.FindViewById<TextView>(Resource.Id.txtInfoDesc), "", TypefaceStyle.Normal);
                    Utility.SetTypeFaceRobotoLight(base.Activity, this.Activity.FindViewById<TextView>(Resource.Id.txtFromToDateInfo), "", TypefaceStyle.Normal);
                    Utility.SetTypeFaceRobotoLight(base.Activity, this.Activity.FindViewById<TextView>(Resource.Id.txtCalenderInfo), "", TypefaceStyle.Normal);


                    // The footer holds the "select group/team" link and the delete-all control,
                    // and stays below the selected groups in the list.
                    LayoutInflater Inflatorside = this.GetLayoutInflater(p0);
                    View listViewFooterView = Inflatorside.Inflate(Resource.Layout.ListViewSelectionView, null);
                    ListView listViewGroupsSelection = this.Activity.FindViewById<ListView>(Resource.Id.listView);
                    listViewGroupsSelection.AddFooterView(listViewFooterView);
                    listViewFooterView.FindViewById<TextView>(Resource.Id.textViewSelectGroup).Text = "select group/team";
                    listViewFooterView.FindViewById<TextView>(Resource.Id.textViewSelectGroup).Click += AddSelectOrTeam_Click;
                    // Removing the handler before adding it keeps a single subscription on the
                    // delete control.
                    listViewFooterView.FindViewById<LinearLayout>(Resource.Id.layoutDeleteSelectedGroups).Click -= DeleteSelectedGroups_Click;
                    listViewFooterView.FindViewById<LinearLayout>(Resource.Id.layoutDeleteSelectedGroups).Click += DeleteSelectedGroups_Click;
                    if ((this.structureBaseLevelData != null && this.structureBaseLevelData.Count == 1))
                    {
                        // The adapter starts on the empty customClientGroupsModel, so the list
                        // shows only the footer until groups are picked or loaded for edit.
                        allGroupsDataAdapter = new AllGroupsDataAdapter(this.Activity as BaseActivity, customClientGroupsModel);
                        listViewGroupsSelection.Adapter = allGroupsDataAdapter;
                    }
                    else
                    {
                        allGroupsDataAdapter = new AllGroupsDataAdapter(this.Activity as BaseActivity, customClientGroupsModel);
                        listViewGroupsSelection.Adapter = allGroupsDataAdapter;
                    }

                    // A non-empty extra switches the form to edit mode. The JSON is an
                    // Activity2PersonClientModel, and keeping it in activity2Person turns the
                    // later save into an update.
                    string dataOfGroups = this.Activity.Intent.GetStringExtra("EditActivitiData");

                    if (!string.IsNullOrEmpty(dataOfGroups))
                    {
                        Activity2PersonClientModel _objActivity2PersonClientModel = null;
                        _objActivity2PersonClientModel = JsonConvert.DeserializeObject<Project9Entities.OperationalEntities.Activity2PersonClientModel>(dataOfGroups);
                        activity2Person = _objActivity2PersonClientModel;
                        if (_objActivity2PersonClientModel != null)
                        {

                            this.Activity.FindViewById<EditText>(Resource.Id.txtTitle).Text = _objActivity2PersonClientModel.RelevantDataTitle;
                            this.Activity.FindViewById<EditText>(Resource.Id.txtDescription).Text = _objActivity2PersonClientModel.RelevantDataDescription;
                            this.Activity.FindViewById<LinearLayout>(Resource.Id.layoutDeleteSelectedGroups).Visibility = ViewStates.Visible;
                            baseAct.Title = "Update Event";
                            // A null FromDateTime or ToDateTime in the payload keeps the date set
                            // to now above.
                            this.fromDateTime = _objActivity2PersonClientModel.FromDateTime == null ? this.fromDateTime : _objActivity2PersonClientModel.FromDateTime.Value;
                            this.toDateTime = _objActivity2PersonClientModel.ToDateTime == null ? this.toDateTime : _objActivity2PersonClientModel.ToDateTime.Value;
                            this.Activity.FindViewById<TextView>(Resource.Id.txtFromDate).Text = this.fromDateTime.ToString("MM/dd/yy");
                            this.Activity.FindViewById<TextView>(Resource.Id.txtToDate).Text = this.toDateTime.ToString("MM/dd/yy");
                            // The event's Remarks field is what the form shows and saves as its
                            // location.
                            Activity.FindViewById<EditText>(Resource.Id.txtLocation).Text = _objActivity2PersonClientModel.Remarks;
                            Activity.FindViewById<Switch>(Resource.Id.switchAnonymous).Checked = _objActivity2PersonClientModel.IsAnonymous;
                        }

                        // Called even when deserialization gave null; the method checks for that
                        // and then rebuilds the group list from the payload's GroupInfo JSON.
                        PopulateAnnouncementDataFroEdit(_objActivity2PersonClientModel);

                    }

                    Utility.SetTypeFacePoppinsLight(base.Activity, listViewFooterView.FindViewById<TextView>(Resource.Id.textViewSelectGroup), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(base.Activity, this.Activity.FindViewById<EditText>(Resource.Id.txtLocation), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(base.Activity, this.Activity.FindViewById<Button>(Resource.Id.btnInvite), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(base.Activity, this.Activity.FindViewById<TextView>(Resource.Id.txtFollowinRemindersLabel), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(base.Activity, this.Activity.FindViewById<TextView>(Resource.Id.txtFollowinRemindersLabel), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(base.Activity, this.Activity.FindViewById<TextView>(Resource.Id.txtAddFollowinReminder), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(base.Activity, this.Activity.FindViewById<TextView>(Resource.Id.txtCreateReminderLabel), TypefaceStyle.Normal);
                }
                catch (Exception ex)
                {
                    Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }
            /// <summary>
            /// Receives the group picker result through two routes. If GroupsFilterActivity left a
            /// static SelectedGroupsList, that list is used and the result code is never checked.
            /// Otherwise a successful result with request code 10021 carries the groups as JSON in
            /// the "GroupsData" extra.
            /// </summary>
            public override void OnActivityResult(int requestCode, int resultCode, Intent data)
            {
                base.OnActivityResult(requestCode, resultCode, data);

                try
                {
                    // AddSelectOrTeam_Click clears this static before starting the picker, so a
                    // non-null value here was set by the picker during this round.
                    if (GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList != null)
                    {
                        // Only entries whose F5 equals "true" count as selected. If none do, the
                        // method returns and the current selection is kept unchanged.
                        List<Groups> usersGroupstemp = GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList.Where(m => !string.IsNullOrEmpty(m.F5) && m.F5.Equals("true")).ToList();
                        if (usersGroupstemp == null || usersGroupstemp.Count <= 0)
                        {
                            return;
                        }
                        List<Groups> tempUsersGroups = usersGroupstemp;
                        // The adapter is replaced only if none exists; otherwise its list is
                        // swapped in place and the view refreshed.
                        if (allGroupsDataAdapter == null)
                        {
                            allGroupsDataAdapter = new AllGroupsDataAdapter(this.Activity as BaseActivity, tempUsersGroups);
                            this.Activity.FindViewById<ListView>(Resource.Id.listView).Adapter = allGroupsDataAdapter;
                        }
                        else
                        {
                            allGroupsDataAdapter.UserSelectedGroupsList = tempUsersGroups;
                            allGroupsDataAdapter.NotifyDataSetChanged();
                        }

                        this.Activity.FindViewById<LinearLayout>(Resource.Id.layoutDeleteSelectedGroups).Visibility = ViewStates.Visible;

                        return;
                    }

                    // A result code of 0 is the cancelled result, so nothing changes.
                    if (resultCode == 0)
                    {
                        return;
                    }

                    // For AddSelectOrTeam_Click
                    if (requestCode == 10021)
                    {
                        // Dereferences data without a null check. A null intent throws, and the
                        // exception is reported by the catch below.
                        string tempDataOfUserGroups = data.GetStringExtra("GroupsData");

                        if (!string.IsNullOrEmpty(tempDataOfUserGroups))
                        {

                            List<Groups> usersGroupstemp = JsonConvert.DeserializeObject<List<Groups>>(tempDataOfUserGroups);
                            // Select is lazy, so ToList is what actually runs the assignment and
                            // sets F1 to "true" on every returned group.
                            usersGroupstemp.Select(m => m.F1 = "true").ToList();
                            List<Groups> tempUsersGroups = usersGroupstemp;
                            if (allGroupsDataAdapter == null)
                            {
                                allGroupsDataAdapter = new AllGroupsDataAdapter(this.Activity as BaseActivity, tempUsersGroups);
                                this.Activity.FindViewById<ListView>(Resource.Id.listView).Adapter = allGroupsDataAdapter;
                            }
                            else
                            {
                                allGroupsDataAdapter.UserSelectedGroupsList = tempUsersGroups;
                                allGroupsDataAdapter.NotifyDataSetChanged();
                            }

                            this.Activity.FindViewById<LinearLayout>(Resource.Id.layoutDeleteSelectedGroups).Visibility = ViewStates.Visible;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);

                }
            }
            /// <summary>
            /// Both branches take the date from the picker's DateTime. Only the exact text "todate"
            /// targets the end date; an empty or any other value updates the start date.
            /// </summary>
            public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
            {

                try
                {
                    if (!string.IsNullOrEmpty(fromDataOrToDate) && fromDataOrToDate.Equals("todate"))
                    {
                        toDateTime = view.DateTime;
                        this.Activity.FindViewById<TextView>(Resource.Id.txtToDate).Text = this.toDateTime.ToString("MM/dd/yy");
                    }
                    else
                    {
                        fromDateTime = view.DateTime;
                        this.Activity.FindViewById<TextView>(Resource.Id.txtFromDate).Text = this.fromDateTime.ToString("MM/dd/yy");
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("ERROR", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);

                }
            }
            private void ToDateTimeSelection_Click(object sender, EventArgs e)
            {
                try
                {

                    fromDataOrToDate = "todate";
                    Android.Support.V4.App.FragmentManager fragmentManager = this.Activity.SupportFragmentManager;
                    // The picker always opens on today's date, not on the date already chosen.
                    DatePickerDialogFragment DateDialog = new DatePickerDialogFragment(this.Activity, DateTime.Now, this, "todate");
                    DateDialog.Show(fragmentManager, "date");

                }
                catch (Exception ex)
                {
                    global::Android.Util.Log.Error("Error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);

                }
            }
            /// <summary>
            /// Opens the group picker with request code 10021, which OnActivityResult matches. If
            /// the adapter already holds groups, they are passed as JSON in "GroupsData" so the
            /// picker can show them as chosen.
            /// </summary>
            private void AddSelectOrTeam_Click(object sender, EventArgs e)
            {
                try
                {

                    Intent groupsFilter = new Intent(this.Activity, typeof(GroupsFilterActivity));
                    if (allGroupsDataAdapter != null && allGroupsDataAdapter.UserSelectedGroupsList.Count > 0)
                    {
                        groupsFilter.PutExtra("GroupsData", JsonConvert.SerializeObject(allGroupsDataAdapter.UserSelectedGroupsList));
                    }
                    // These statics are shared with GroupsFilterActivity. Clearing them here means
                    // a later non-null SelectedGroupsList comes from this round of picking.
                    GroupsFilterActivity.FilterGroupsMainActivity.TempGroupsList = null;
                    GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList = null;
                    GroupsFilterActivity.FilterGroupsMainActivity.IsEntireHierarchy = false;
                    // The extra's presence asks the picker to show its selection mode.
                    groupsFilter.PutExtra("ShowSelectionInGroups", "ShowSelectionInGroups");
                    this.StartActivityForResult(groupsFilter, 10021);
                }
                catch (Exception ex)
                {
                    Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);

                }
            }
            /// <summary>
            /// Asks for confirmation and, on Yes, empties the selected groups, hiding the delete
            /// control until groups are picked again. Any answer closes the dialog.
            /// </summary>
            private void DeleteSelectedGroups_Click(object sender, EventArgs e)
            {
                try
                {
                    Alert dialog = new Alert(this.Activity as Activity, AlertType.INFO, string.Empty, "do want delete all groups?", "Yes", "No", true);
                    dialog.Click += (o, e3) =>
                    {
                        // The Alert passes its result as the sender, so it is cast back to
                        // AlertResult to read the answer.
                        AlertResult result = (AlertResult)o;
                        if (result == AlertResult.OK)
                        {

                            this.Activity.FindViewById<LinearLayout>(Resource.Id.layoutDeleteSelectedGroups).Visibility = ViewStates.Gone;
                            // A fresh empty list replaces the selection. CreateOrUpdateNewSchedule
                            // then refuses to save until groups are picked again.
                            allGroupsDataAdapter.UserSelectedGroupsList = new List<Groups>();
                            dialog.Dismiss();
                            allGroupsDataAdapter.NotifyDataSetChanged();
                        }
                        else
                        {
                            dialog.Dismiss();
                        }
                    };
                }
                catch (Exception ex)
                {
                    Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);

                }
            }
            /// <summary>
            /// Shows the explanation under the anonymous switch only while the switch is on. The
            /// switch state is also read when saving.
            /// </summary>
            void Switch1_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
            {
                try
                {
                    Switch sendSwitch = sender as Switch;
                    if (e.IsChecked)
                    {
                        this.Activity.FindViewById<LinearLayout>(Resource.Id.layoutAnonymousDescription).Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        this.Activity.FindViewById<LinearLayout>(Resource.Id.layoutAnonymousDescription).Visibility = ViewStates.Gone;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }
            #region HELPERMETHODS
            /// <summary>
            /// Rebuilds the selected groups from the event's GroupInfo JSON, a list of
            /// GroupInfo2Model. Each becomes a Groups entry whose F6 is "HIERARCHY" when
            /// IsHierarchy is set, the same mapping CreateOrUpdateNewSchedule reverses when saving.
            /// </summary>
            private void PopulateAnnouncementDataFroEdit(Activity2PersonClientModel activity2PersonClientModel)
            {

                try
                {
                    if (activity2PersonClientModel != null && !string.IsNullOrEmpty(activity2PersonClientModel.GroupInfo))
                    {
                        // Also sets the location text, repeating the value OnActivityCreated sets
                        // before calling this method.
                        Activity.FindViewById<EditText>(Resource.Id.txtLocation).Text = activity2PersonClientModel.Remarks;
                        List<GroupInfo2Model> groupInfoToEdit = JsonConvert.DeserializeObject<List<GroupInfo2Model>>(activity2PersonClientModel.GroupInfo);
                        if (groupInfoToEdit != null && groupInfoToEdit.Count > 0)
                        {
                            List<Groups> users = new List<Groups>();
                            foreach (GroupInfo2Model person in groupInfoToEdit)
                            {
                                Groups person1 = new Groups();
                                // A GroupId that is not a valid Guid throws FormatException. The
                                // catch below reports it and leaves the existing adapter in place.
                                person1.Id = new Guid(person.GroupId);
                                person1.F6 = person.IsHierarchy ? "HIERARCHY" : string.Empty;
                                person1.Name = person.GroupName;
                                users.Add(person1);
                            }

                            ListView listViewGroups = this.Activity.FindViewById<ListView>(Resource.Id.listView);
                            // A new adapter replaces the one bound in OnActivityCreated, so the
                            // edited event's groups become the selection.
                            allGroupsDataAdapter = new AllGroupsDataAdapter(this.Activity as BaseActivity, users);
                            listViewGroups.Adapter = allGroupsDataAdapter;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);

                }
            }
            /// <summary>
            /// Marks the start date as the target for OnDateSet before showing the picker.
            /// </summary>
            private void FromDateTime_Click(object sender, EventArgs e)
            {
                try
                {
                    fromDataOrToDate = "fromdate";
                    Android.Support.V4.App.FragmentManager fragmentManager = this.Activity.SupportFragmentManager;
                    DatePickerDialogFragment DateDialog = new DatePickerDialogFragment(this.Activity, DateTime.Now, this, "fromdate");
                    DateDialog.Show(fragmentManager, "date");
                }
                catch (Exception ex)
                {
                    global::Android.Util.Log.Error("Error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }
            /// <summary>
            /// Validates and saves the form. It checks, in this order, network, groups, title,
            /// description, location and both dates; the first failure shows a toast and stops. For
            /// an update it reuses the stored options and question from SQLite; for a new event it
            /// adds a question titled like the event with accept, tentative and decline options. It
            /// then shows a progress dialog and sends the request, and CreateOrUpdatePulseResponse
            /// receives the reply.
            /// </summary>
            private void CreateOrUpdateNewSchedule()
            {
                try
                {
                    if (!Utility.ISNETWORKAVAILABLE)
                    {
                        Toast.MakeText(this.Activity, "No internet connection. Please check network", ToastLength.Long).Show();
                        return;
                    }

                    // The selection comes from the adapter's UserSelectedGroupsList, which all the
                    // group handlers update.
                    if (allGroupsDataAdapter == null || allGroupsDataAdapter.UserSelectedGroupsList == null || allGroupsDataAdapter.UserSelectedGroupsList.Count <= 0)
                    {
                        Toast.MakeText(this.Activity, "Please select group to send", ToastLength.Long).Show();
                        return;
                    }

                    List<GroupInfo2Model> groupInfoData = new List<GroupInfo2Model>();

                    foreach (Groups group in allGroupsDataAdapter.UserSelectedGroupsList)
                    {
                        // IsHierarchy is true only when F6 is exactly "HIERARCHY"; a null, empty
                        // or other F6 gives false.
                        GroupInfo2Model groupInfo = new GroupInfo2Model()
                        {
                            GroupId = group.Id.ToString(),
                            IsHierarchy = string.IsNullOrEmpty(group.F6) ? false : group.F6.Equals("HIERARCHY") ? true : false,
                            GroupName = group.Name
                        };

                        groupInfoData.Add(groupInfo);
                    }

                    if (string.IsNullOrEmpty(this.Activity.FindViewById<EditText>(Resource.Id.txtTitle).Text))
                    {
                        Toast.MakeText(this.Activity, "Please enter event Title", ToastLength.Long).Show();
                        return;
                    }
                    if (string.IsNullOrEmpty(this.Activity.FindViewById<EditText>(Resource.Id.txtDescription).Text))
                    {
                        Toast.MakeText(this.Activity, "Please enter event description", ToastLength.Long).Show();
                        return;
                    }

                    if (string.IsNullOrEmpty(this.Activity.FindViewById<EditText>(Resource.Id.txtLocation).Text))
                    {
                        Toast.MakeText(this.Activity, "Please enter location", ToastLength.Long).Show();
                        return;
                    }

                    // Both fields are set to now in OnActivityCreated, so these checks only match
                    // if a date was never assigned.
                    if (fromDateTime.ToString() == "1/1/0001 12:00:00 AM")
                    {
                        Toast.MakeText(this.Activity, "please select Fromdate", ToastLength.Long).Show();
                        return;
                    }

                    if (toDateTime.ToString() == "1/1/0001 12:00:00 AM")
                    {
                        Toast.MakeText(this.Activity, "please select Todate", ToastLength.Long).Show();
                        return;
                    }

                    ActivityHelperModel objActivityHelperModel = new ActivityHelperModel();
                    objActivityHelperModel.Activity = new Project9Entities.Entities.Activity2Person();
                    // The action type is ScheduleCreated whether the event is being created or
                    // updated.
                    objActivityHelperModel.Activity.ActionType = ActivityType.ScheduleCreated.ToString();
                    objActivityHelperModel.Activity.RelevantDataTitle = this.Activity.FindViewById<EditText>(Resource.Id.txtTitle).Text;
                    objActivityHelperModel.Activity.RelevantDataDescription = this.Activity.FindViewById<EditText>(Resource.Id.txtDescription).Text;
                    // Throws FormatException if the stored "UserUniqueId" preference is not a
                    // Guid; the outer catch reports it and nothing is sent.
                    objActivityHelperModel.Activity.CreatedByPersonId = new Guid(Utility.GetUserPreference("UserUniqueId"));
                    objActivityHelperModel.Activity.CreatedByPersonName = Utility.GetUserPreference("UserName");
                    objActivityHelperModel.Activity.FromDateTime = fromDateTime;
                    objActivityHelperModel.Activity.ToDateTime = toDateTime;
                    objActivityHelperModel.Activity.GroupInfo = groupInfoData;
                    objActivityHelperModel.Activity.Remarks = this.Activity.FindViewById<EditText>(Resource.Id.txtLocation).Text;
                    objActivityHelperModel.Activity.IsAnonymous = this.Activity.FindViewById<Switch>(Resource.Id.switchAnonymous).Checked ? true : false;

                    Project9Entities.Entities.Question question = null;
                    objActivityHelperModel.Questions = new List<Question>();
                    objActivityHelperModel.Options = new List<OptionModel>();

                    // activity2Person is set only in edit mode, so this branch is an update. The
                    // request takes the existing event's Id.
                    if (activity2Person != null)
                    {
                        // Updates the held model too, keeping it in line with the switch state
                        // that is about to be sent.
                        activity2Person.IsAnonymous = objActivityHelperModel.Activity.IsAnonymous;
                        objActivityHelperModel.Activity.Id = activity2Person.Id;
                        // Options and questions are read from the local SQLite copy, keyed by the
                        // event Id as a string.
                        List<OptionModel> optionData = SQLiteDB.Instance.GetOptions(activity2Person.Id.ToString());
                        if (optionData != null && optionData.Count > 0)
                        {

                            // With the switch off the event takes no answers: its stored options
                            // are marked for deletion.
                            if (!this.Activity.FindViewById<Switch>(Resource.Id.switchAnonymous).Checked)
                            {
                                optionData.Select(m => m.RecordState = RecordState.Delete.ToString()).ToList();
                                objActivityHelperModel.Options.AddRange(optionData);
                            }
                        }

                        List<Question> questionData = SQLiteDB.Instance.GetQuestions(activity2Person.Id.ToString());
                        // The stored question is re-sent only when the entered title differs from
                        // its title; an event with no stored question sends none.
                        if (questionData != null && questionData.Count > 0 && !questionData.FirstOrDefault().Title.ToString().Equals(this.Activity.FindViewById<EditText>(Resource.Id.txtTitle).Text))
                        {
                            // NumberOfOptions is set to the count of options in this request,
                            // which is zero unless stored options were just marked for deletion.
                            questionData.FirstOrDefault().NumberOfOptions = objActivityHelperModel.Options.Count;
                            questionData.FirstOrDefault().Title = this.Activity.FindViewById<EditText>(Resource.Id.txtTitle).Text;
                            question = questionData.FirstOrDefault();
                            objActivityHelperModel.Questions.Add(question);
                        }
                    }
                    else
                    {

                        // The three options carry the question title in F1, which ties each option
                        // to its question.
                        question = new Question() { NumberOfOptions = objActivityHelperModel.Options.Count, Title = this.Activity.FindViewById<EditText>(Resource.Id.txtTitle).Text };
                        objActivityHelperModel.Questions.Add(question);
                        OptionModel accept = new OptionModel();
                        accept.Name = "accept";
                        accept.F1 = question.Title;
                        OptionModel tentative = new OptionModel();
                        tentative.Name = "tentative";
                        tentative.F1 = question.Title;
                        OptionModel decline = new OptionModel();
                        decline.Name = "decline";
                        decline.F1 = question.Title;
                        objActivityHelperModel.Options.Add(accept);
                        objActivityHelperModel.Options.Add(tentative);
                        objActivityHelperModel.Options.Add(decline);
                    }

                    // The progress dialog stays up until CreateOrUpdatePulseResponse dismisses it
                    // on every path, success or failure.
                    Utility.ShowProgressDialogWithOutHeader(this.Activity, "Saving...", "");
                    // Removing before adding keeps exactly one subscription if the check icon is
                    // tapped more than once before a reply arrives.
                    VALSAVANSocketManager.OnCreateOrUpdatePulseResponse -= CreateOrUpdatePulseResponse;
                    VALSAVANSocketManager.OnCreateOrUpdatePulseResponse += CreateOrUpdatePulseResponse;
                    // The call is not awaited; the result arrives only through the event
                    // subscribed above.
                    Utility.MainConnection.CreateOrUpdatePulseAsync(objActivityHelperModel);
                }

                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            /// <summary>
            /// Receives the server reply, possibly on a background thread, so all UI work is moved
            /// to the UI thread. A non-null serverEx is rethrown so the typed catch blocks below
            /// can pick the message. Every path dismisses the progress dialog.
            /// </summary>
            private void CreateOrUpdatePulseResponse(Exception serverEx, ClientResponseHelper responseData, Project9Entities.Entities.Message e)
            {

                try
                {
                    // Handles one response only, as AddSurveyActivity does.
                    VALSAVANSocketManager.OnCreateOrUpdatePulseResponse -= CreateOrUpdatePulseResponse;
                    if (serverEx != null) { throw serverEx; }

                    this.Activity.RunOnUiThread(() =>
                    {
                        try
                        {

                            Utility.DismissProgressDialogWithOutHeader();
                            // A null response with no exception only shows a message; the screen
                            // stays open so the user can retry.
                            if (responseData == null)
                            {

                                Utility.ShowDebugMessage("Something went wrong,Unable to publish the Survey. Please try again later.", this.Activity as BaseActivity);
                                return;
                            }

                            if (activity2Person == null)
                            {
                                Utility.ShowDebugMessage("Schedule created Successfully.", this.Activity as BaseActivity);
                                // A new event goes to the top of the shared wall list and into
                                // SQLite.
                                HomeFragment.HomeWallActivity2PersonsData.Insert(0, responseData.Activity);
                                SQLiteDB.Instance.InsertActivity2PersonClient(responseData);
                            }
                            else
                            {
                                // In an update, the wall entry with the same Id is replaced at its
                                // position. If it is not in the list, only the database is
                                // updated.
                                int index = HomeFragment.HomeWallActivity2PersonsData.FindIndex(x => x.Id == activity2Person.Id);
                                if (index >= 0)
                                {
                                    HomeFragment.HomeWallActivity2PersonsData.RemoveAt(index);
                                    HomeFragment.HomeWallActivity2PersonsData.Insert(index, responseData.Activity);
                                }
                                SQLiteDB.Instance.DeleteAndInsertActivity2PersonClient(new List<Activity2PersonClientModel>() { responseData.Activity });
                                Utility.ShowDebugMessage("Schedule updated Successfully.", this.Activity as BaseActivity);
                            }

                            // Tells the main wall that its data changed before this screen closes.
                            HomeFragment.MainWallsFragment.IsUpdatedWall = true;
                            this.Activity.Finish();
                        }
                        catch (Exception ex)
                        {
                            // An error while applying a successful reply still dismisses the
                            // progress dialog and is reported.
                            Utility.DismissProgressDialogWithOutHeader();
                            ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        }

                    });
                }
                catch (InternalCommunicationException internalCommunicationEx)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage(internalCommunicationEx.Message, this.Activity as BaseActivity);
                    });
                }
                catch (ConnectivityException connectEx)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage(connectEx.Message, this.Activity as BaseActivity);
                    });
                }
                catch (NoDataFoundException)
                {
                    // The server reported the item as missing, which this screen shows as deleted.
                    this.Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage("This item has been deleted. You can not perform any operation on this", this.Activity as BaseActivity);
                    });
                }
                catch (BadRequestException badRequest)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage(badRequest.Message, this.Activity as BaseActivity);
                    });
                }
                catch (InvalidUserException)
                {
                    // An invalid user goes to the shared Utility handler instead of a plain
                    // message.
                    this.Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowInvalidUserException(this.Activity as BaseActivity);
                    });
                }
                catch (TokenException)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage("Invalid Token.", this.Activity as BaseActivity);
                    });
                }
                catch (ForbiddenException)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowDebugMessage("Forbidden Exception.", this.Activity as BaseActivity);
                    });
                }
                catch (Exception ex)
                {
                    // Any other failure is both reported to the exception handler and shown with
                    // the global error message.
                    this.Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        Utility.ShowGlobalException(this.Activity as BaseActivity);
                    });
                }
            }
            #endregion
        }
    }
}
