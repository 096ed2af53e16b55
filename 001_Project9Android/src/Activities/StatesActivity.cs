/*
 * Shows a searchable list of the states of the country passed in the "COUNTRY" extra and returns
 * the picked state to the caller. OnCreate shows a progress dialog and fetches the states on a
 * thread-pool thread. Back on the UI thread it binds them to the list view through a
 * GeoStateDataAdapter and dismisses the dialog. Each text change filters the full list by
 * case-insensitive substring and builds a fresh adapter, and clearing the box restores the full
 * list. A row tap puts "STATE" and "STATECODE" in the result intent, sets Result.Ok and finishes.
 * The handlers share stateList, adapter and listview, which stay null until a non-empty list has
 * loaded.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Project9Android.Adapters;
using Project9Android.Fragments;
using Project9Android.Util;
using System.Linq;
using Project9Entities.Entities;
using System.Threading;

namespace Project9Android.Activities
{
    [Activity(Label = "StatesActivity", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateHidden)]
    public class StatesActivity : BaseActivity
    {
        /// <summary>
        /// Full unfiltered list from Utility.GetStatesOfCountry. It is written on the worker thread
        /// and read on the UI thread, and stays null when no country code was given.
        /// </summary>
        private List<GeoState> stateList;
        /// <summary>
        /// Filter source for Search_AfterTextChange. When this field is null, filtering falls back
        /// to stateList, so every search runs over the full list rather than the previous result.
        /// </summary>
        private List<GeoState> tempArrayList;
        private ListView listview;
        /// <summary>
        /// Replaced each time PopulateListData runs, so the item-click handler always resolves
        /// positions against the list currently on screen.
        /// </summary>
        private GeoStateDataAdapter adapter;

        #region  View Override Methods
        /// <summary>
        /// Any touch that reaches the activity hides the keyboard. Returning true marks the event
        /// as consumed.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            try
            {
                HideSoftKeyboard(this);
            }
            catch (Exception ex)
            {
                Log.Error("CONTOSO APP", ex.Message);
            }
            return true;
        }

        /// <summary>
        /// The toolbar Up arrow finishes without setting a result, so the caller gets the default
        /// cancelled result.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;

            if (id == Android.Resource.Id.Home)
            {
                Finish();
            }
            return base.OnOptionsItemSelected(item);
        }
        #endregion

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            try
            {
                SetContentView(Resource.Layout.AutocompleteLayout);

                Android.Support.V7.Widget.Toolbar mToolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                mToolbar.Visibility = ViewStates.Visible;
                SetSupportActionBar(mToolbar);
                SupportActionBar.Title = "choose a state";
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);


                BaseFragment.CurrentActivity = this;
                // If this extra is missing or empty nothing is loaded: the list stays blank and
                // the search handler does nothing, because stateList remains null.
                string countryCode = Intent.GetStringExtra("COUNTRY");

                FindViewById<LinearLayout>(Resource.Id.countryContainer).Visibility = ViewStates.Gone;
                FindViewById<ImageView>(Resource.Id.editTextimg).SetColorFilter(Color.Gray);

                EditText editText = FindViewById<EditText>(Resource.Id.autocomplete);
                editText.AfterTextChanged += Search_AfterTextChange;

                TextView clearTextView = FindViewById<TextView>(Resource.Id.deleteText);
                clearTextView.Click += ClearSearchText_Click;

                Utility.SetTypeFaceRobotoLight(this, editText, string.Empty, TypefaceStyle.Normal);

                if (!string.IsNullOrEmpty(countryCode))
                {
                    Utility.ShowProgressDialogWithOutHeader(this, "loading states...", string.Empty);

                    // The lookup runs off the UI thread. Every view change is made inside
                    // RunOnUiThread because Android views may only be touched on the UI thread.
                    ThreadPool.QueueUserWorkItem(t =>
                    {
                        try
                        {
                            stateList = Utility.GetStatesOfCountry(this, countryCode);
                            RunOnUiThread(() =>
                            {
                                try
                                {
                                    // On a null or empty result no adapter is bound and listview
                                    // stays null, but the progress dialog is still dismissed
                                    // below.
                                    if (stateList != null && stateList.Count > 0)
                                    {
                                        adapter = new GeoStateDataAdapter(this, stateList);

                                        listview = FindViewById<ListView>(Resource.Id.searchList);
                                        listview.ItemClick += StateListview_ItemClick;
                                        if (listview != null)
                                            listview.Adapter = adapter;
                                    }

                                    Utility.DismissProgressDialogWithOutHeader();
                                }
                                catch (Exception ex)
                                {
                                    Log.Error("CONTOSO APP", ex.Message);
                                }

                            });
                        }
                        catch (Exception ex)
                        {
                            // A failed fetch only dismisses the dialog, leaving an empty list with
                            // no message.
                            Utility.DismissProgressDialogWithOutHeader();
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                Log.Error("ERROR::", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        /// <summary>
        /// Runs after every edit, including the programmatic clear in ClearSearchText_Click.
        /// Example: typing "new" against "New York" and "Nevada" lowercases both sides. "new york"
        /// contains "new" and "nevada" does not, so one row remains.
        /// </summary>
        private void Search_AfterTextChange(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            try
            {
                EditText txtAuto = sender as EditText;
                TextView clearTextView = FindViewById<TextView>(Resource.Id.deleteText);
                clearTextView.Visibility = ViewStates.Visible;
                if (stateList != null)
                {
                    List<GeoState> tempArrayList;
                    if (!string.IsNullOrEmpty(txtAuto.Text))
                    {
                        tempArrayList = ((this.tempArrayList == null ? stateList : this.tempArrayList).Where(m => m.StateName.ToLower().Contains(txtAuto.Text.ToLower()))).ToList();
                    }
                    else
                    {
                        tempArrayList = (this.tempArrayList == null ? stateList : this.tempArrayList);
                        clearTextView.Visibility = ViewStates.Gone;
                    }

                    // When nothing matches, a single placeholder row reading "No matches found" is
                    // shown and the click handler is detached, so tapping it cannot return that
                    // row as a state.
                    if (tempArrayList == null || tempArrayList.Count == 0)
                    {
                        GeoState geoState = new GeoState();
                        geoState.StateName = "No matches found";
                        listview.ItemClick -= StateListview_ItemClick;
                        tempArrayList.Add(geoState);
                    }
                    else
                    {
                        // Removing before adding keeps exactly one subscription whatever the
                        // previous state. Adding alone would stack handlers, and one tap would
                        // then call SetResult and Finish several times.
                        listview.ItemClick -= StateListview_ItemClick;
                        listview.ItemClick += StateListview_ItemClick;
                    }

                    PopulateListData(tempArrayList);
                }
            }
            catch (Exception ex)
            {
                Log.Error("ERROR::", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        private void StateListview_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // The position indexes the adapter's list, which is the filtered list on screen,
                // not stateList.
                GeoState geoState = adapter.GetItemAtPosition(e.Position);
                Intent intent = new Intent();
                intent.PutExtra("STATE", geoState.StateName);
                intent.PutExtra("STATECODE", geoState.StateCode);
                SetResult(Result.Ok, intent);
                Finish();
            }
            catch (Exception ex)
            {
                Log.Error("ERROR::", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        /// <summary>
        /// Does nothing when the box is already empty. Setting Text to empty also fires
        /// Search_AfterTextChange, which repopulates the list before the explicit PopulateListData
        /// call below.
        /// </summary>
        private void ClearSearchText_Click(object sender, EventArgs e)
        {
            try
            {
                string txtValue = FindViewById<EditText>(Resource.Id.autocomplete).Text;
                if (!string.IsNullOrEmpty(txtValue))
                {
                    FindViewById<EditText>(Resource.Id.autocomplete).Text = string.Empty;
                    FindViewById<EditText>(Resource.Id.autocomplete).Hint = "search...";
                    TextView clearTextView = FindViewById<TextView>(Resource.Id.deleteText);
                    clearTextView.Visibility = ViewStates.Gone;
                    HideSoftKeyboard(this);

                    PopulateListData(stateList);
                }
            }
            catch (Exception ex)
            {
                Log.Error("ERROR::", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        /// <summary>
        /// A null list leaves the current adapter in place. Otherwise a new adapter replaces the
        /// old one instead of updating it.
        /// </summary>
        private void PopulateListData(List<GeoState> list)
        {
            try
            {
                if (list == null)
                    return;

                adapter = new GeoStateDataAdapter(this, list);
                listview.Adapter = adapter;
            }
            catch (Exception ex)
            {
                Log.Error("CONTOSO APP", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        private void HideSoftKeyboard(Activity activity)
        {
            // Posted to the current thread's message queue, so it runs after the current event
            // finishes. With no focused view there is no window token, and nothing is hidden.
            new Handler().Post(() =>
            {
               View view = activity.CurrentFocus;
               if (view != null)
               {
                   InputMethodManager imm = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
                   imm.HideSoftInputFromWindow(view.WindowToken, 0);
               }
           });
        }
    }
}
