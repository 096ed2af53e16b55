/*
 * Binds a list of Groups to list rows of two layouts, one for parent groups and one for child
 * groups, and turns taps into selection changes or navigation. GetItemViewType picks the layout
 * from IsParentGroup. GetView inflates or reuses a row, stores the row's current position in the
 * checkbox Tag, and wires click handlers that read that Tag back. A checkbox tap goes through
 * CheckMarkChanged: UpdateRow toggles the group's F5 flag and its entry in the static
 * SelectedGroupsList, then a newly checked parent gets a Hierarchy/Members/Cancel dialog, and any
 * other row has F6 cleared through UpdateHierachi. A plain row tap opens GroupsFilterActivity for
 * a parent or ChatGroupCardActivity for a child, and a long press opens ChatGroupCardActivity for
 * either.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Widget;
using PCLServiceLib;
using Project9Entities.Entities;
using Project9Android.Activities;
using Project9Android.Util;
using Android.Graphics;
using Project9Entities.Masters;
using Newtonsoft.Json;
using Android.Content;
using Android.Graphics.Drawables;
using Android.App;

namespace Project9Android.Adapters
{
    public class NewGroupSelectionAdapter : BaseAdapter<Project9Entities.Entities.Groups>
    {
        /// <summary>
        /// Used as the Context for inflation, dialogs, toasts and intents; GetView also casts it to
        /// Activity to reach its LayoutInflater.
        /// </summary>
        BaseActivity context;
        /// <summary>
        /// Any non-empty string shows the row checkboxes, and the empty default hides them; the
        /// same string is forwarded as the ShowSelectionInGroups extra when a parent group is
        /// opened.
        /// </summary>
        public string isSelectable;

        /// <summary>
        /// When true, UpdateRow leaves F5 and SelectedGroupsList untouched, CheckMarkChanged
        /// refuses to change groups whose F6 is empty, and OpenGroupInnerChilad_Items sets
        /// IsEntireHierarchy to true for the next screen.
        /// </summary>
        public bool isHierarchyEnabled;
        /// <summary>
        /// Replaced each time ShowHierarchyView builds its dialog and read back by
        /// SelectListSortClicked to map a tapped position to an option string, so it refers to the
        /// most recent dialog.
        /// </summary>
        AnnouncementOptionDataAdapter announceMentOptionAdapter;
        /// <summary>
        /// Used by child rows to turn LevelId into a level name; stays null when no LevelsData
        /// preference is stored, and child rows then leave their level text as it was.
        /// </summary>
        public List<Levels> levelsData;
        public NewGroupSelectionAdapter(BaseActivity context, List<Project9Entities.Entities.Groups> groupsList, string isSelectable = "", bool IsEntireHierarchy = false)
        {
            this.context = context;
            GroupsDataList = groupsList;
            this.isSelectable = isSelectable;
            this.isHierarchyEnabled = IsEntireHierarchy;
            // The preference holds a JSON array of Levels; it is read once to test for content and
            // again to deserialize.
            if (!string.IsNullOrEmpty(Utility.GetUserPreference("LevelsData")))
            {
                levelsData = JsonConvert.DeserializeObject<List<Levels>>(Utility.GetUserPreference("LevelsData"));
            }
        }

        /// <summary>
        /// There are two types of cells:
        /// one for parent groups and the other for child groups.
        /// </summary>
        public override int ViewTypeCount
        {
            get
            {
                // Must cover every value GetItemViewType returns (0 and 1); ListView only passes
                // GetView a convertView from a row of the same type, which is what makes the Tag
                // casts in GetView hold.
                return 2;
            }
        }

        /// <summary>
        /// The data list needs to be rendered.
        /// </summary>
        /// <value>The groups list.</value>
        public List<Project9Entities.Entities.Groups> GroupsDataList
        {
            set;
            get;
        }

        public override int Count
        {
            // Throws if GroupsDataList is null, because the constructor stores whatever list it is
            // given.
            get { return GroupsDataList.Count; }
        }

        /// <summary>
        /// Returns the group information at the specific position in the list.
        /// </summary>
        public override Project9Entities.Entities.Groups this[int position]
        {
            get { return GroupsDataList[position]; }
        }

        /// <summary>
        /// Gets the type of the item view to display the 
        /// specific row based on whether the group is a parent group.
        /// </summary>
        /// <returns>The item view type.</returns>
        /// <param name="position">Position.</param>
        public override int GetItemViewType(int position)
        {
            // Defaults to 0, so a failed lookup such as an out-of-range position draws the parent
            // layout instead of throwing.
            int viewType = 0;
            try
            {
                var info = GetItemAtPosition(position);
                var vt = (info.IsParentGroup) ? 0 : 1;
                viewType = vt;
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("DEMO APP", ex.Message);
            }
            return viewType;
        }

        /// <summary>
        /// Gets the view.
        /// Inorder to return the cell need to know the 
        /// Type and data needs to be display in that cell based on the information.
        /// </summary>
        /// <returns>The view.</returns>
        /// <param name="position">Position.</param>
        /// <param name="convertView">Convert view.</param>
        /// <param name="parent">Parent.</param>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView; // re-use an existing view, if one is available
            try
            {
                var item = GroupsDataList[position];
                var rowType = GetItemViewType(position);
                switch (rowType)
                {
                    case 0:
                        ViewHolder headerHolder = null;
                        if (view == null)
                        {
                            // no view to re-use, create new
                            headerHolder = new ViewHolder();
                            view = ((Activity)context).LayoutInflater.Inflate(Resource.Layout.GroupListSingleItem, parent, false);
                            headerHolder.SenderName = view.FindViewById(Resource.Id.TextGroupName) as TextView;
                            headerHolder.MutipuleAnswerType = view.FindViewById<CheckBox>(Resource.Id.checkBoxGroup);
                            headerHolder.LinearGroupView = view.FindViewById<LinearLayout>(Resource.Id.LayoutGroup);
                            // The lambda captures the position from the call that inflated this
                            // row, but a recycled row is later bound to other positions. The
                            // handler therefore reads the current position from the checkbox Tag,
                            // which is refreshed on every bind, and uses the captured value only
                            // while Tag is null. Example: a row inflated at position 0 and reused
                            // for position 7 has Tag 7, so the tap acts on item 7. Handlers are
                            // attached only at inflation, so they do not pile up on reuse.
                            headerHolder.MutipuleAnswerType.Click += (obj, evt) => { CheckMarkChanged(obj, evt, (headerHolder.MutipuleAnswerType.Tag == null) ? position : Convert.ToInt32(headerHolder.MutipuleAnswerType.Tag.ToString()), view); };
                            // A plain tap on a parent row opens its children, using the same Tag
                            // lookup as the checkbox handler.
                            headerHolder.LinearGroupView.Click += (obj, evt) => { OpenGroupInnerChilad_Items(obj, evt, (headerHolder.MutipuleAnswerType.Tag == null) ? position : Convert.ToInt32(headerHolder.MutipuleAnswerType.Tag.ToString()), view); };
                            // A long press opens the group card, again with the position taken
                            // from the Tag.
                            headerHolder.LinearGroupView.LongClick += (obj, evt) => { OpenGroupCardOnLongPress_Click(obj, evt, (headerHolder.MutipuleAnswerType.Tag == null) ? position : Convert.ToInt32(headerHolder.MutipuleAnswerType.Tag.ToString()), view); };
                            headerHolder.LevelInfo = view.FindViewById<TextView>(Resource.Id.levelInfo);
                            Utility.SetTypeFacePoppinsLight(context, headerHolder.SenderName, TypefaceStyle.Normal);
                            Utility.SetTypeFacePoppinsLight(context, headerHolder.LevelInfo, TypefaceStyle.Normal);
                            view.Tag = headerHolder;
                        }
                        else
                            headerHolder = (ViewHolder)view.Tag;

                        // Parent rows show F9 as their level text, or "Participant" when F9 is
                        // null or empty.
                        if (string.IsNullOrEmpty(item.F9))
                        {
                            headerHolder.LevelInfo.Text = "Participant";
                        }
                        else
                        {
                            headerHolder.LevelInfo.Text = item.F9;
                        }
                        // Refreshes the position the handlers read, since they were attached when
                        // the row was first inflated.
                        headerHolder.MutipuleAnswerType.Tag = position;
                        headerHolder.SenderName.Text = item.Name;

                        headerHolder.MutipuleAnswerType.Visibility = string.IsNullOrEmpty(isSelectable) ? ViewStates.Gone : ViewStates.Visible;
                        // Only the exact lowercase string "true" in F5 checks the box; null,
                        // "false" or "TRUE" leave it unchecked.
                        headerHolder.MutipuleAnswerType.Checked = item.F5 == "true";
                        return view;
                    case 1:
                        ScheduleViewHolder scheduleViewHolder = null;
                        if (view == null)
                        {
                            // no view to re-use, create new
                            scheduleViewHolder = new ScheduleViewHolder();
                            view = ((Activity)context).LayoutInflater.Inflate(Resource.Layout.GroupListDetailsItem, parent, false);

                            scheduleViewHolder.GroupName = view.FindViewById<TextView>(Resource.Id.TextGroupDetailName);
                            scheduleViewHolder.MutipuleAnswerType = view.FindViewById<CheckBox>(Resource.Id.checkBoxGroupDetails);
                            scheduleViewHolder.LinearGroupView = view.FindViewById<LinearLayout>(Resource.Id.LayoutGroupDetail);
                            Utility.SetTypeFacePoppinsLight(context, scheduleViewHolder.GroupName, TypefaceStyle.Normal);
                            // Child rows wire the same Tag-based handlers as parent rows, but a
                            // plain tap opens the group card instead of the child list.
                            scheduleViewHolder.MutipuleAnswerType.Click += (obj, evt) => { CheckMarkChanged(obj, evt, (scheduleViewHolder.MutipuleAnswerType.Tag == null) ? position : Convert.ToInt32(scheduleViewHolder.MutipuleAnswerType.Tag.ToString()), view); };
                            scheduleViewHolder.LinearGroupView.Click += (obj, evt) => { OpenGroupDetailsCard_Items(obj, evt, (scheduleViewHolder.MutipuleAnswerType.Tag == null) ? position : Convert.ToInt32(scheduleViewHolder.MutipuleAnswerType.Tag.ToString()), view); };
                            scheduleViewHolder.LinearGroupView.LongClick += (obj, evt) => { OpenGroupCardOnLongPress_Click(obj, evt, (scheduleViewHolder.MutipuleAnswerType.Tag == null) ? position : Convert.ToInt32(scheduleViewHolder.MutipuleAnswerType.Tag.ToString()), view); };
                            scheduleViewHolder.LevelInfo = view.FindViewById<TextView>(Resource.Id.levelInfo);
                            Utility.SetTypeFacePoppinsLight(context, scheduleViewHolder.LevelInfo, TypefaceStyle.Normal);
                            view.Tag = scheduleViewHolder;
                        }
                        else
                            scheduleViewHolder = (ScheduleViewHolder)view.Tag;

                        // The level name comes from the first stored level whose Id equals
                        // LevelId; with no match the text is cleared.
                        if (levelsData != null && levelsData.Count > 0)
                        {
                            var Levnm = levelsData.Where(m => m.Id == item.LevelId).FirstOrDefault();

                            scheduleViewHolder.LevelInfo.Text = Levnm != null ? Levnm.Name : string.Empty;
                        }
                        scheduleViewHolder.MutipuleAnswerType.Visibility = string.IsNullOrEmpty(isSelectable) ? ViewStates.Gone : ViewStates.Visible;
                        scheduleViewHolder.MutipuleAnswerType.Checked = item.F5 == "true";
                        scheduleViewHolder.MutipuleAnswerType.Tag = position;
                        scheduleViewHolder.GroupName.Text = item.Name;
                        return view;
                    // GetItemViewType only returns 0 or 1, so this branch only falls through to
                    // return the unchanged convertView.
                    default:
                        break;
                }
            }
            catch (Exception exception)
            {
                // On any failure the error is logged and passed to the shared handler, and the
                // possibly null or half-bound view is still returned.
                Android.Util.Log.Debug("Error", exception.Message);
                ExceptionHandler.Instance.HandleException(exception, context);
            }
            return view;
        }

        /// <summary>
        /// Gets the position as the item.
        /// </summary>
        /// <returns>The item.</returns>
        /// <param name="position">Position.</param>
        public override Java.Lang.Object GetItem(int position)
        {
            // Returns the position boxed as a Java object, not the group; callers that need the
            // Groups use the indexer or GetItemAtPosition.
            return position;
        }

        /// <summary>
        /// The class to hold the parent group view controls of the cell.
        /// </summary>
        public class ViewHolder : Java.Lang.Object
        {
            public TextView SenderName { get; set; }
            public CheckBox MutipuleAnswerType { get; set; }
            public LinearLayout LinearGroupView { get; set; }
            public TextView LevelInfo { get; set; }
        }

        /// <summary>
        /// The class to hold the child group view controls of the cell.
        /// </summary>
        public class ScheduleViewHolder : Java.Lang.Object
        {
            public TextView GroupName { get; set; }
            public RadioButton SingleAnswerType { get; set; }
            public CheckBox MutipuleAnswerType { get; set; }
            public LinearLayout LinearGroupView { get; set; }
            public TextView LevelInfo { get; set; }
        }
        /// <summary>
        /// Returns the position as the item identifier.
        /// </summary>
        /// <returns>The item identifier.</returns>
        /// <param name="position">Position.</param>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Gets the item at position.
        /// </summary>
        /// <returns>The item at position.</returns>
        /// <param name="position">Position.</param>

        public Project9Entities.Entities.Groups GetItemAtPosition(int position)
        {
            // Same lookup as the indexer; GetItemViewType goes through this, so exceptions thrown
            // here lead to the default view type 0.
            return GroupsDataList[position];
        }

        public void OpenGroupInnerChilad_Items(object obj, EventArgs evt, int position, View view)
        {
            try
            {
                var groupInfo = GroupsDataList[position];

                // IsEntireHierarchy is set before the activity starts. It is true in any of three
                // cases, checked in order: this adapter was built with IsEntireHierarchy; the
                // tapped group's F6 is "hierarchy" in any letter case; or TempGroupsList holds a
                // group with non-empty F6 whose Id, as a string, is contained in the tapped
                // group's ForeParentIds. Example: with the flag false, F6 null and ForeParentIds
                // "4,9", a TempGroupsList entry with Id 9 and F6 "HIERARCHY" makes it true.
                GroupsFilterActivity.FilterGroupsMainActivity.IsEntireHierarchy = isHierarchyEnabled
                                                                            ? true
                                                                            : (!string.IsNullOrEmpty(groupInfo.F6)
                                                                            && groupInfo.F6.ToUpper() == "HIERARCHY")
                                                                            ? true
                                                                            : (GroupsFilterActivity.FilterGroupsMainActivity.TempGroupsList != null
                                                                              && GroupsFilterActivity.FilterGroupsMainActivity.TempGroupsList.Where(mn => !string.IsNullOrEmpty(mn.F6)
                                                                              && !string.IsNullOrEmpty(groupInfo.ForeParentIds)
                                                                              && groupInfo.ForeParentIds.Contains(mn.Id.ToString())).ToList().Count > 0)
                                                                              ? true : false;

                // The child screen gets the group Id as a string, the name as its title and the
                // selection flag. ClearTop closes any activities above an existing
                // GroupsFilterActivity in the task instead of stacking another on top of them.
                var newActivity = new Intent(context, typeof(GroupsFilterActivity));
                newActivity.PutExtra("GroupsDataDetails", groupInfo.Id.ToString());
                newActivity.PutExtra("RelevantDataTitle", groupInfo.Name);
                newActivity.PutExtra("ShowSelectionInGroups", isSelectable);
                newActivity.AddFlags(ActivityFlags.ClearTop);
                context.StartActivity(newActivity);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        public void OpenGroupCardOnLongPress_Click(object obj, EventArgs evt, int position, View view)
        {
            try
            {
                var groupInfo = GroupsDataList[position];
                // Rows with no name, and the placeholder row named "No matches found", open
                // nothing.
                if (!string.IsNullOrEmpty(groupInfo.Name) && !groupInfo.Name.Equals("No matches found"))
                {
                    var newActivity = new Intent(context, typeof(ChatGroupCardActivity));
                    // The whole group is sent as JSON, so the card screen receives every field,
                    // not just the Id.
                    newActivity.PutExtra("GroupsDataDetails", JsonConvert.SerializeObject(groupInfo));
                    context.StartActivity(newActivity);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        public void OpenGroupDetailsCard_Items(object obj, EventArgs evt, int position, View view)
        {
            try
            {
                var groupInfo = GroupsDataList[position];
                // Same behaviour as the long-press handler; child rows use it for a plain tap.
                if (!string.IsNullOrEmpty(groupInfo.Name) && !groupInfo.Name.Equals("No matches found"))
                {
                    var newActivity = new Intent(context, typeof(ChatGroupCardActivity));
                    newActivity.PutExtra("GroupsDataDetails", JsonConvert.SerializeObject(groupInfo));
                    context.StartActivity(newActivity);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        public void CheckMarkChanged(object obj, EventArgs evt, int position, View view)
        {
            try
            {
                var groupInfo = GroupsDataList[position];
                // With entire hierarchy selected, a group without an F6 mark cannot be changed.
                // Its checkbox is forced back to checked and made non-clickable, and the method
                // returns before UpdateRow, so F5 and SelectedGroupsList keep their values.
                if (isHierarchyEnabled && string.IsNullOrEmpty(groupInfo.F6))
                {
                    var box = view.FindViewById<CheckBox>(Resource.Id.checkBoxGroup);
                    box.Clickable = false;
                    box.Focusable = false;
                    box.Checked = true;
                    Toast.MakeText(context, "You are selected entire hierarchy. You can't deselect the child groups.", ToastLength.Long).Show();
                    return;
                }
                // UpdateRow runs first because the branch below reads the toggled F5. A parent
                // that just became checked gets the Hierarchy/Members dialog; an unchecked parent
                // or any child has F6 cleared. Example: a parent with F5 "false" is tapped,
                // UpdateRow sets it to "true", and the dialog opens.
                UpdateRow(position);
                if (groupInfo.IsParentGroup && (string.IsNullOrEmpty(groupInfo.F5) || groupInfo.F5 == "true"))
                {
                    ShowHierarchyView(position, groupInfo);
                }
                else
                    UpdateHierachi(position, null);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        private void ShowHierarchyView(int position, Groups item)
        {
            try
            {
                List<string> filterOptionsList = new List<string>();

                // The option strings are matched case-insensitively in SelectListSortClicked, so
                // renaming one here means changing the matching case there.
                filterOptionsList = new List<string> { "Hierarchy", "Members", "Cancel" };

                var filterDialog = new Dialog(context);
                filterDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
                // Back and touching outside both close the dialog without running any option
                // handler, so F5 and F6 keep the values set before it opened.
                filterDialog.SetCanceledOnTouchOutside(true);
                filterDialog.SetContentView(Resource.Layout.FilterDataList);
                filterDialog.SetCancelable(true);
                filterDialog.Window.SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.Transparent));
                var list = filterDialog.FindViewById<ListView>(Resource.Id.FilterListview);


                // Kept in the field so SelectListSortClicked can read the tapped option; the
                // "sorting" argument is passed as given.
                announceMentOptionAdapter = new AnnouncementOptionDataAdapter(context, filterOptionsList, "sorting");
                list.Adapter = announceMentOptionAdapter;
                // The position is captured here so the chosen option applies to the row that
                // opened the dialog.
                list.ItemClick += (obj, evt) => { SelectListSortClicked(obj, evt, position, filterDialog); };
                Window window = filterDialog.Window;
                // Full width, content height, centred on screen.
                window.SetLayout(WindowManagerLayoutParams.MatchParent, WindowManagerLayoutParams.WrapContent);
                window.SetGravity(GravityFlags.Center);
                filterDialog.Show();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        private void SelectListSortClicked(object sender, Android.Widget.AdapterView.ItemClickEventArgs e, int position, Dialog filterDialog)
        {
            try
            {
                // e.Position indexes the option strings in the order they were handed to the
                // option adapter.
                string item = announceMentOptionAdapter.SpinnerItemsList[e.Position];
                var groupInfo = GroupsDataList[position];
                // F5 ends up "true" whichever option was tapped, so the row counts as checked
                // before the switch below runs.
                groupInfo.F5 = !string.IsNullOrEmpty(item) && item.Equals("Hierarchy") ? "true" : "true";
                switch (item.ToLower())
                {
                    // Marks the group with F6 "HIERARCHY", which OpenGroupInnerChilad_Items reads
                    // when the group is opened.
                    case "hierarchy":
                        var result = UpdateHierachi(position, "HIERARCHY");
                        break;
                    // Members keeps the group checked but clears any hierarchy mark.
                    case "members":
                        UpdateHierachi(position, null);
                        break;
                    // Cancel clears F6 and then flips F5; since F5 was just set to "true", it
                    // becomes "false" and the row is drawn unchecked.
                    case "cancel":
                        if (filterDialog != null)
                            filterDialog.Dismiss();
                        UpdateHierachi(position, null);
                        GroupsDataList[position].F5 = string.IsNullOrEmpty(GroupsDataList[position].F5)
                            || GroupsDataList[position].F5.Equals("false") ? "true" : "false";
                        break;
                }
                // Closes the dialog for every option; NotifyDataSetChanged then redraws the
                // checkboxes from the new F5 values.
                if (filterDialog != null)
                    filterDialog.Dismiss();
                this.NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        public Groups UpdateRow(int indexPath)
        {
            try
            {
                // With entire hierarchy enabled nothing changes and the group is just returned.
                // Otherwise F5 is toggled with a case-insensitive test for "true": null, empty or
                // "false" become "true", and "true" or "TRUE" becomes "false".
                if (!isHierarchyEnabled)
                {
                    var item = (Groups)GroupsDataList[indexPath];
                    GroupsDataList[indexPath].F5 = (!string.IsNullOrEmpty(item.F5) && item.F5.ToLower() == "true") ? "false" : "true";

                    // Created on first use, because the static list may still be null.
                    if (GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList == null)
                        GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList = new List<Groups>();

                    // Membership is found and removed by Id.
                    var indexObj = GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList.FindIndex(m => m.Id == item.Id);
                    // The group is removed when present and added when absent. Example: a first
                    // tap on group 5 adds it and sets F5 "true", and a second tap removes it and
                    // sets F5 "false".
                    if (indexObj != -1)
                        GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList.RemoveAt(indexObj);
                    else
                        GroupsFilterActivity.FilterGroupsMainActivity.SelectedGroupsList.Add(GroupsDataList[indexPath]);
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.Instance.HandleException(exception, context);
            }

            // This return sits outside the try, so an out-of-range index reported above throws
            // again here to the caller; CheckMarkChanged catches it.
            return GroupsDataList[indexPath];
        }

        public Groups UpdateHierachi(int indexPath, string value)
        {
            try
            {
                var item = (Groups)GroupsDataList[indexPath];
                // F6 is set to "HIERARCHY" or cleared with null. As in UpdateRow, a bad index is
                // reported here and then throws again at the return below.
                GroupsDataList[indexPath].F6 = value;
            }
            catch (Exception exception)
            {
                ExceptionHandler.Instance.HandleException(exception, context);
            }

            return GroupsDataList[indexPath];
        }

        void ListSortClicked(object sender, DialogClickEventArgs e, int position)
        {
            try
            {
                // The tapped entry is read by e.Which, and the dialog is dismissed in finally
                // whether or not the read failed; sender must be an AlertDialog, or the cast
                // throws.
                Java.Lang.Object item = announceMentOptionAdapter.GetItem(e.Which);
            }
            catch (Exception exception)
            {
                Android.Util.Log.Error("DEMO APP", exception.Message);
                ExceptionHandler.Instance.HandleException(exception, context);
            }
            finally
            {
                ((Android.App.AlertDialog)sender).Dismiss();
            }
        }

        void SelectParentGroup_Click(object obj, EventArgs evt, int position, View view)
        {
            try
            {
                var groupItem = GroupsDataList[position];
                // Sets F1 to an empty string and redraws all rows.
                GroupsDataList[position].F1 = string.IsNullOrEmpty(string.Empty)
                                           ? string.Empty : "true";
                this.NotifyDataSetChanged();
            }
            catch (Exception exception)
            {
                Android.Util.Log.Error("DEMO APP", exception.Message);
                ExceptionHandler.Instance.HandleException(exception, context);
            }
        }

    }
}
