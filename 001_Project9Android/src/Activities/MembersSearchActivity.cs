/*
 * Lets the user type a query, lists matching members from the local SQLite store, and opens
 * MemberDetailsActivity for a tapped result. Every text change in the search box reruns the query
 * through SearchQuestionAndAnswer. That method creates the list adapter on first use and replaces
 * its list each time. An empty result becomes a single "No matches found" entry with the default
 * Id, and the item-click handler ignores that entry. The clear icon and the suggestions panel swap
 * visibility as text is entered and cleared.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Project9Android.Util;
using Android.Text;
using Android.Support.V7.App;
using System;
using Project9Android.Fragments;
using Project9Android.Adapters;
using Project9Entities.OperationalEntities;
using Project9Android.LocalDB;
using Android.Graphics;
using Android.Support.V7.Widget;
using System.Collections.Generic;

namespace Project9Android.Activities
{
    [Activity(Label = "MembersSearchActivity", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class MembersSearchActivity : BaseActivity
    {
        /// <summary>
        /// The list shown while the query is empty. It is created empty on the first search, and
        /// nothing in this class adds to it.
        /// </summary>
        List<PeopleClientModel> baseGroupsModel;
        EditText search;
        /// <summary>
        /// Created lazily on the first text change, so it is null until the user types and the list
        /// view has no adapter before then.
        /// </summary>
        MembersDataAdapter groupSelectionAdapter;
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                // Handle presses on the action bar items
                switch (item.ItemId)
                {
                    case Android.Resource.Id.Home:
                        Finish();
                        return true;

                    default:
                        return base.OnOptionsItemSelected(item);
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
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
            catch (System.Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // base.OnCreate runs outside the try, so a failure there is not caught by this method.
            base.OnCreate(savedInstanceState);

            try
            {
                SetContentView(Resource.Layout.Searchmembers);
                Fragments.BaseFragment.CurrentActivity = this;
                Title = string.Empty;

                Android.Support.V7.Widget.Toolbar toolbar = (Android.Support.V7.Widget.Toolbar)FindViewById(Resource.Id.toolbar_group_list);
                toolbar.SetTitleTextColor(Color.ParseColor("#D9195A"));
                // Installs this toolbar as the action bar, then enables the Up button on it.
                SetSupportActionBar(toolbar);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);

                FindViewById<ImageView>(Resource.Id.imageViewBack).SetColorFilter(Color.ParseColor("#D9195A"));

                FindViewById<LinearLayout>(Resource.Id.layoutTop).Click += (s, ev) => { this.Finish(); };
                // The event fires only on later text changes, and by then the search field on the
                // next line has been assigned.
                FindViewById<EditText>(Resource.Id.editTextSearch).AfterTextChanged += SearchQuestionAndAnswer;
                search = FindViewById<EditText>(Resource.Id.editTextSearch);

                // Reset only empties and unfocuses the box. The resulting text change reruns the
                // search with an empty query.
                FindViewById<LinearLayout>(Resource.Id.layoutClearReset).Click += (s, ev) =>
                {
                    search.Text = string.Empty;
                    search.ClearFocus();
                };

                FindViewById<ImageView>(Resource.Id.imageViewClear).Click += ClearSearchText_Click;

                string isEntireHierarchy = Intent.GetStringExtra("IsEntireHierarchy");

                FindViewById<ListView>(Resource.Id.groupList).ItemClick += this.OpenMemberDetila_Click;

                Utility.SetTypeFacePoppinsLight(this, FindViewById<TextView>(Resource.Id.textViewSuggestion), TypefaceStyle.Normal);
                Utility.SetTypeFacePoppinsLight(this, FindViewById<EditText>(Resource.Id.editTextSearch), TypefaceStyle.Normal);
                Utility.SetTypeFacePoppinsLight(this, FindViewById<TextView>(Resource.Id.textViewReset), TypefaceStyle.Normal);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        void OpenMemberDetila_Click(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // Indexes the adapter's current list. A tap on the "No matches found" placeholder,
                // which carries the default Id, is ignored.
                PeopleClientModel selectedItem = groupSelectionAdapter.MembersDataList[e.Position];
                if (object.Equals(selectedItem.Id, new PeopleClientModel().Id))
                {
                    return;
                }

                Intent myIntent = new Intent(this, typeof(MemberDetailsActivity));
                // The Id travels as a string, and MemberDetailsActivity parses it back into a
                // Guid.
                myIntent.PutExtra("PersonId", selectedItem.Id.ToString());
                StartActivity(myIntent);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        void ClearSearchText_Click(object sender, EventArgs e)
        {
            try
            {
                string searchText = FindViewById<EditText>(Resource.Id.editTextSearch).Text;

                // Does nothing when the box is already empty.
                if (!string.IsNullOrEmpty(searchText))
                {
                    // Setting the text fires AfterTextChanged at once, which shows the clear icon
                    // and hides the suggestions. The next lines run after that and reverse both
                    // changes, so the order of these statements matters.
                    FindViewById<EditText>(Resource.Id.editTextSearch).Text = string.Empty;
                    FindViewById<EditText>(Resource.Id.editTextSearch).Hint = "search here...";
                    FindViewById<ImageView>(Resource.Id.imageViewClear).Visibility = ViewStates.Gone;
                    FindViewById<RelativeLayout>(Resource.Id.layoutSuggestions).Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        void SearchQuestionAndAnswer(object sender, EventArgs e)
        {
            try
            {
                // Any text change, including one that leaves the box empty, shows the clear icon
                // and hides the suggestions.
                FindViewById<ImageView>(Resource.Id.imageViewClear).Visibility = ViewStates.Visible;

                FindViewById<RelativeLayout>(Resource.Id.layoutSuggestions).Visibility = ViewStates.Gone;

                if (groupSelectionAdapter == null)
                {
                    if (baseGroupsModel == null)
                    {
                        baseGroupsModel = new List<PeopleClientModel>();
                    }

                    string multiple = Intent.GetStringExtra("CHECKMULTIPLE");

                    if (!string.IsNullOrEmpty(multiple))
                    {
                        groupSelectionAdapter = new MembersDataAdapter(this, baseGroupsModel);
                    }
                    else
                    {
                        groupSelectionAdapter = new MembersDataAdapter(this, baseGroupsModel);
                    }


                    FindViewById<ListView>(Resource.Id.groupList).Adapter = groupSelectionAdapter;
                }

                List<PeopleClientModel> groups = null;

                if (!string.IsNullOrEmpty(search.Text))
                {
                    // The store is queried only for non-empty text. The query runs on the UI
                    // thread at every text change.
                    groups = SQLiteDB.Instance.GetMemberSearchResults(search.Text, 200);
                }

                // A null or empty result becomes a one-item list holding the placeholder, so a
                // non-empty query never shows a blank list.
                if (groups == null || groups.Count == 0)
                {
                    PeopleClientModel group = new PeopleClientModel();
                    group.Name = "No matches found";
                    groups = new List<PeopleClientModel>();
                    groups.Add(group);
                }

                // For an empty query, the placeholder is discarded and baseGroupsModel is shown
                // instead. For example, typing "ab" shows its matches, and deleting both
                // characters shows the empty base list.
                groupSelectionAdapter.MembersDataList = (!string.IsNullOrEmpty(search.Text)) ? groups : baseGroupsModel;
                groupSelectionAdapter.NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }
    }
}
