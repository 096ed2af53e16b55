/*
 * Runs a group search screen. Each text change queries the local SQLite store with the typed text
 * and shows the matches in the same group adapter the filter screen uses. With no match it shows a
 * single "No matches found" row. The hierarchy flag comes from the filter screen as text and is
 * parsed once in OnCreate. The adapter is built on the first text change.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using Project9Android.Adapters;
using Project9Android.Fragments;
using Project9Android.LocalDB;
using Project9Android.Util;
using Project9Entities.Entities;
using System;
using System.Collections.Generic;

namespace Project9Android.Activities
{
    [Activity(Label = "GroupsSearchActivity", Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class GroupsSearchActivity : BaseActivity
    {
        /// <summary>
        /// Only ever set to a new empty list in this class. It is what the list shows while the
        /// search text is empty.
        /// </summary>
        List<Groups> baseGroupsModel;
        /// <summary>
        /// Parsed from the "IsEntireHierarchy" extra. It stays false when the extra is missing or
        /// is not a bool string.
        /// </summary>
        bool hierarchy;

        EditText search;
        NewGroupSelectionAdapter groupSelectionAdapter;

        /// <summary>
        /// The up arrow closes the search screen without setting a result.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                int id = item.ItemId;

                if (id == Android.Resource.Id.Home)
                {
                    Finish();
                    return true;
                }

                return base.OnOptionsItemSelected(item);
            }
            catch (Exception exceptionError)
            {
                ExceptionHandler.Instance.HandleException(exceptionError, this);
            }
            return base.OnOptionsItemSelected(item);
        }
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();

                this.Finish();
            }
            catch (Exception exceptionInBackPressed)
            {
                ExceptionHandler.Instance.HandleException(exceptionInBackPressed, this);
            }
        }
        /// <summary>
        /// Views are wired after SetContentView, because FindViewById needs the layout.
        /// BaseFragment.CurrentActivity is pointed at this screen.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                SetContentView(Resource.Layout.SearchGroupsLayout);
                BaseFragment.CurrentActivity = this;
                Android.Support.V7.Widget.Toolbar toolBar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                toolBar.SetTitleTextColor(Color.ParseColor("#D9195A"));
                SetSupportActionBar(toolBar);

                FindViewById<ImageView>(Resource.Id.imgSearch).SetColorFilter(Color.ParseColor("#D9195A"));
                // Every edit runs the search again, including clearing the text.
                FindViewById<EditText>(Resource.Id.txtSearchQuestions).AfterTextChanged += new EventHandler<AfterTextChangedEventArgs>(SearchQuestionAndAnswer);
                search = FindViewById<EditText>(Resource.Id.txtSearchQuestions);

                // Emptying the box fires AfterTextChanged, so the list switches back to
                // baseGroupsModel.
                FindViewById<LinearLayout>(Resource.Id.SearcLayout).Click += delegate
                {
                    search.Text = string.Empty;
                    search.ClearFocus();
                };

                FindViewById<LinearLayout>(Resource.Id.layoutBack).Click += delegate
                {
                    Finish();
                };

                FindViewById<ImageView>(Resource.Id.clearSearchText).Click += ClearSearchText_Click;
                // The filter screen sends its bool as text ("True" / "False").
                string hierarchyValue = Intent.GetStringExtra("IsEntireHierarchy");
                // TryParse ignores letter case and leaves hierarchy false when parsing fails.
                bool.TryParse(hierarchyValue, out hierarchy);
                Utility.SetTypeFacePoppinsLight(this, FindViewById<TextView>(Resource.Id.txtRecentSearch));
                Utility.SetTypeFacePoppinsLight(this, FindViewById<EditText>(Resource.Id.txtSearchQuestions));
                Utility.SetTypeFacePoppinsLight(this, FindViewById<TextView>(Resource.Id.txtQandA));



            }
            catch (Exception exceptionInSearchScreenLoading)
            {
                ExceptionHandler.Instance.HandleException(exceptionInSearchScreenLoading, this);
            }
        }

        /// <summary>
        /// Only acts when there is text. Setting Text to empty runs the search handler at once
        /// through AfterTextChanged. The lines after it then set the hint, hide the clear button
        /// and show the progress layer.
        /// </summary>
        private void ClearSearchText_Click(object sender, EventArgs e)
        {
            try
            {
                string searchText = FindViewById<EditText>(Resource.Id.txtSearchQuestions).Text;
                if (!String.IsNullOrEmpty(searchText))
                {
                    FindViewById<EditText>(Resource.Id.txtSearchQuestions).Text = string.Empty;
                    FindViewById<EditText>(Resource.Id.txtSearchQuestions).Hint = "search here...";
                    FindViewById<ImageView>(Resource.Id.clearSearchText).Visibility = ViewStates.Gone;
                    FindViewById<RelativeLayout>(Resource.Id.groupsProgressBarMainLayer).Visibility = ViewStates.Visible;
                }
            }
            catch (Exception exceptionInClearSearchText)
            {
                ExceptionHandler.Instance.HandleException(exceptionInClearSearchText, this);
            }
        }

        /// <summary>
        /// On first use it builds the adapter: with a "CHECKMULTIPLE" extra it gets an empty mode
        /// string and hierarchy off, otherwise the parsed hierarchy flag. Non-empty text is then
        /// searched in SQLite, and a null or empty result becomes one placeholder group named "No
        /// matches found". Example: typing "ab" with no matches shows that single row; deleting all
        /// text shows baseGroupsModel.
        /// </summary>
        private void SearchQuestionAndAnswer(object sender, EventArgs e)
        {
            try
            {
                FindViewById<ImageView>(Resource.Id.clearSearchText).Visibility = ViewStates.Visible;
                FindViewById<RelativeLayout>(Resource.Id.groupsProgressBarMainLayer).Visibility = ViewStates.Gone;
                if (groupSelectionAdapter == null)
                {
                    if (baseGroupsModel == null)
                    {
                        baseGroupsModel = new List<Groups>();
                    }
                    var checkForSelecteable = this.Intent.GetStringExtra("CHECKMULTIPLE");
                    if (!string.IsNullOrEmpty(checkForSelecteable))
                    {
                        groupSelectionAdapter = new NewGroupSelectionAdapter(this, baseGroupsModel, string.Empty, false);
                    }
                    else
                    {
                        groupSelectionAdapter = new NewGroupSelectionAdapter(this, baseGroupsModel, "shoeSelectOrNo", this.hierarchy);
                    }
                    FindViewById<ListView>(Resource.Id.ListViewGroups).Adapter = groupSelectionAdapter;

                }
                List<Groups> result = null;
                if (!string.IsNullOrEmpty(search.Text))
                {
                    result = SQLiteDB.Instance.GetGroupsSearchResults(search.Text);
                }
                if (result == null || result.Count == 0)
                {
                    var groupsObjects = new Groups();
                    groupsObjects.Name = "No matches found";
                    result = new List<Groups>();
                    result.Add(groupsObjects);
                }
                // The adapter's list is swapped for the matches or for the base list, and
                // NotifyDataSetChanged redraws the rows.
                groupSelectionAdapter.GroupsDataList = (!string.IsNullOrEmpty(search.Text)) ? result : baseGroupsModel;
                groupSelectionAdapter.NotifyDataSetChanged();
            }
            catch (Exception searchExceptionError)
            {
                ExceptionHandler.Instance.HandleException(searchExceptionError, this);
            }
        }
    }
}
