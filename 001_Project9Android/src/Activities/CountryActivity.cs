/*
 * Lets the user pick a country from a fixed, name-sorted list and returns the choice to the
 * caller. The list is cached in a static field. It is built on a worker thread only when that
 * field is null, reused by later instances, and always bound on the UI thread. Typing in the
 * search box filters by case-insensitive substring and rebinds a fresh adapter. When nothing
 * matches, a single "No matches found" row is shown and item clicks are detached. Tapping a row
 * writes the tele code, name and code into the result intent and user preferences, sets Result.Ok
 * and finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Project9Android.Adapters;
using Project9Android.Util;
using Project9Entities.Entities;
using Android.Text;
using Android.Views.InputMethods;
using System.Threading;
using Android.Support.V7.App;
using Android.Support.V7.Widget;

namespace Project9Android.Activities
{
    [Activity(Label = "CountryActivity", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CountryActivity : BaseActivity
    {
        /// <summary>
        /// Shared by every instance of this activity for the life of the process. Null means the
        /// list has not been built yet, and OnCreate checks this to decide whether to load it.
        /// </summary>
        static List<GeoCountry> countries;
        List<GeoCountry> tempArrayList;
        /// <summary>
        /// PopulateCountries sets listview and adapter, and PopulateListData replaces the adapter.
        /// Listview_ItemClick reads adapter, so it must always be the adapter currently bound to
        /// the list.
        /// </summary>
        ListView listview;
        GeoCountriesDataAdapter adapter;

        /// <summary>
        /// Builds a new list on each call and also stores it in the static countries field, so a
        /// caller that reassigns countries afterwards overwrites it. India comes first here;
        /// callers sort by name. Kazakhstan and Russian Federation share tele code 7, so the tele
        /// code is not a unique key.
        /// </summary>
        public static List<GeoCountry> GetCountryModle()
        {
            try
            {
                countries = new List<GeoCountry>() { new GeoCountry(){CountryName = "India",CountryCode = "IN",TeleCode = "91"},
                new GeoCountry(){CountryName= "Argentina", CountryCode= "AR", TeleCode= "54"},
new GeoCountry(){CountryName= "Australia", CountryCode= "AU", TeleCode= "61"},
new GeoCountry(){CountryName= "Azerbaijan", CountryCode= "AZ", TeleCode= "994"},
new GeoCountry(){CountryName= "Bahrain", CountryCode= "BH", TeleCode= "973"},
new GeoCountry(){CountryName= "Bangladesh", CountryCode= "BD", TeleCode= "880"},
new GeoCountry(){CountryName= "Belarus", CountryCode= "BY", TeleCode= "375"},
new GeoCountry(){CountryName= "Bosnia and Herzegovina", CountryCode= "BA", TeleCode= "387"},
new GeoCountry(){CountryName= "Cameroon", CountryCode= "CM", TeleCode= "237"},
new GeoCountry(){CountryName= "Chile", CountryCode= "CL", TeleCode= "56"},
new GeoCountry(){CountryName= "Croatia", CountryCode= "HR", TeleCode= "385"},
new GeoCountry(){CountryName= "Cyprus", CountryCode= "CY", TeleCode= "357"},
new GeoCountry(){CountryName= "Czech Republic", CountryCode= "CZ", TeleCode= "420"},
new GeoCountry(){CountryName= "Ecuador", CountryCode= "EC", TeleCode= "593"},
new GeoCountry(){CountryName= "El Salvador", CountryCode= "SV", TeleCode= "503"},
new GeoCountry(){CountryName= "Ghana", CountryCode= "GH", TeleCode= "233"},
new GeoCountry(){CountryName= "Guatemala", CountryCode= "GT", TeleCode= "502"},
new GeoCountry(){CountryName= "Honduras", CountryCode= "HN", TeleCode= "504"},
new GeoCountry(){CountryName= "Ireland", CountryCode= "IE", TeleCode= "353"},
new GeoCountry(){CountryName= "Kazakhstan", CountryCode= "KZ", TeleCode= "7"},
new GeoCountry(){CountryName= "Kuwait", CountryCode= "KW", TeleCode= "965"},
new GeoCountry(){CountryName= "Latvia", CountryCode= "LV", TeleCode= "371"},
new GeoCountry(){CountryName= "Libya", CountryCode= "LY", TeleCode= "218"},
new GeoCountry(){CountryName= "Malaysia", CountryCode= "MY", TeleCode= "60"},
new GeoCountry(){CountryName= "Marshall Islands", CountryCode= "MH", TeleCode= "692"},
new GeoCountry(){CountryName= "Morocco", CountryCode= "MA", TeleCode= "212"},
new GeoCountry(){CountryName= "Nepal", CountryCode= "NP", TeleCode= "977"},
new GeoCountry(){CountryName= "Oman", CountryCode= "OM", TeleCode= "968"},
new GeoCountry(){CountryName= "Pakistan", CountryCode= "PK", TeleCode= "92"},
new GeoCountry(){CountryName= "Portugal", CountryCode= "PT", TeleCode= "351"},
new GeoCountry(){CountryName= "Qatar", CountryCode= "QA", TeleCode= "974"},
new GeoCountry(){CountryName= "Russian Federation", CountryCode= "RU", TeleCode= "7"},
new GeoCountry(){CountryName= "Rwanda", CountryCode= "RW", TeleCode= "250"},
new GeoCountry(){CountryName= "Saudi Arabia", CountryCode= "SA", TeleCode= "966"},
new GeoCountry(){CountryName= "Singapore", CountryCode= "SG", TeleCode= "65"},
new GeoCountry(){CountryName= "Slovakia", CountryCode= "SK", TeleCode= "421"},
new GeoCountry(){CountryName= "South Africa", CountryCode= "ZA", TeleCode= "27"},
new GeoCountry(){CountryName= "Sri Lanka", CountryCode= "LK", TeleCode= "94"},
new GeoCountry(){CountryName= "Swaziland", CountryCode= "SZ", TeleCode= "268"},
new GeoCountry(){CountryName= "Sweden", CountryCode= "SE", TeleCode= "46"},
new GeoCountry(){CountryName= "Switzerland", CountryCode= "CH", TeleCode= "41"},
new GeoCountry(){CountryName= "Thailand", CountryCode= "TH", TeleCode= "66"},
new GeoCountry(){CountryName= "Ukraine", CountryCode= "UA", TeleCode= "380"},
new GeoCountry(){CountryName= "United Arab Emirates", CountryCode= "AE", TeleCode= "971"},
new GeoCountry(){CountryName= "United Kingdom", CountryCode= "GB", TeleCode= "44"},
new GeoCountry(){CountryName= "United States", CountryCode= "US", TeleCode= "1"},
new GeoCountry(){CountryName= "Yemen", CountryCode= "YE", TeleCode= "967"}
};
            }
            catch (Exception ex)
            {
                // A failure is only logged; the method then returns whatever countries held
                // before, possibly null, which PopulateCountries turns into an alert.
                Log.Error("SAMPLEORG", ex.Message);
            }
            return countries;
        }

        /// <summary>
        /// Any touch that reaches the activity hides the keyboard. Returning true reports the event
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
                Log.Error("SAMPLEORG", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, this);
            }
            return true;
        }
        /// <summary>
        /// Finish is called for the up item, but the base handler still runs and its result is
        /// returned.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int itemId = item.ItemId;
            if (Android.Resource.Id.Home == itemId)
            {
                this.Finish();
            }
            return base.OnOptionsItemSelected(item);
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            try
            {
                SetContentView(Resource.Layout.SelectCountry);

                // The layout's own toolbar becomes the action bar. If SelectCountry lacks it,
                // toolbar is null, the next line throws, and the rest of setup is skipped and
                // reported.
                Android.Support.V7.Widget.Toolbar toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                toolbar.Visibility = ViewStates.Visible;
                SetSupportActionBar(toolbar);
                SupportActionBar.Title = "choose a country";
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                Project9Android.Fragments.BaseFragment.CurrentActivity = this;
                // The layout's filter row is hidden; this screen uses only the search box and the
                // list.
                FindViewById<LinearLayout>(Resource.Id.ll_sermon_filter).Visibility = ViewStates.Gone;

                // On the first visit the list is loaded and sorted off the UI thread, then
                // RunOnUiThread switches back because views may only be touched there. Later
                // visits reuse the cached list and bind at once.
                if (countries == null)
                {
                    ThreadPool.QueueUserWorkItem((object t) =>
                    {
                        try
                        {
                            countries = GetCountryModle();
                            countries = countries.OrderBy(m => m.CountryName).ToList();

                            RunOnUiThread(() =>
                            {
                                try
                                {
                                    PopulateCountries();
                                }
                                catch (Exception ex)
                                {
                                    ExceptionHandler.Instance.HandleException(ex, this);
                                }
                            });
                        }
                        catch (Exception ex)
                        {
                            ExceptionHandler.Instance.HandleException(ex, this);
                        }
                    });
                }
                else
                {
                    PopulateCountries();
                }
            }
            catch (Exception ex)
            {
                Log.Error("ERROR::", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        /// <summary>
        /// Runs after every edit of the search box. Both the text and each name are lower-cased
        /// before Contains, so typing "IND" leaves only India.
        /// </summary>
        private void Search_AfterTextChange(object sender, AfterTextChangedEventArgs e)
        {
            try
            {
                EditText txtAuto = sender as EditText;
                // The clear button is shown first and hidden again below only when the box is
                // empty.
                FindViewById<TextView>(Resource.Id.ClearTextButton).Visibility = ViewStates.Visible;
                
                if (countries != null)
                {
                    List<GeoCountry> templist;
                    if (!string.IsNullOrEmpty(txtAuto.Text))
                    {
                        templist = (from m in (tempArrayList == null ? countries : tempArrayList) where m.CountryName.ToLower().Contains(txtAuto.Text.ToLower()) select m).ToList();
                    }
                    else
                    {
                        // An empty box shows the whole cached list again, unfiltered.
                        templist = (tempArrayList == null ? countries : tempArrayList);
                        FindViewById<TextView>(Resource.Id.ClearTextButton).Visibility = ViewStates.Gone;
                    }

                    // When nothing matches, a placeholder entry with only a name is shown and item
                    // clicks are detached, so the placeholder cannot be returned as a selection.
                    if (templist == null || templist.Count == 0)
                    {
                        GeoCountry obj = new GeoCountry();
                        obj.CountryName = "No matches found";
                        listview.ItemClick -= Listview_ItemClick;
                        templist.Add(obj);
                    }
                    else
                    {
                        // Removing before adding keeps exactly one subscription, whether or not an
                        // earlier keystroke had detached it.
                        listview.ItemClick -= Listview_ItemClick;
                        listview.ItemClick += Listview_ItemClick;
                    }
                    // A new adapter is built on every keystroke.
                    PopulateListData(templist);
                }
            }
            catch (Exception ex)
            {
                Log.Error("ERROR::", ex.Message);
            }
        }

        private void Listview_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // The position is looked up in the current adapter, so it matches the filtered
                // list on screen and not the full list.
                GeoCountry countryObj = adapter.GetItemAtPosition(e.Position);
                Intent result = new Intent();
                result.PutExtra("TELECODE", countryObj.TeleCode);
                result.PutExtra("SelectedCountryName", countryObj.CountryName);
                result.PutExtra("SelectedCountryCode", countryObj.CountryCode);
                // The same three values go to user preferences under the same keys as the intent
                // extras, so later screens can read the choice without the result.
                Project9Android.Util.Utility.SetUserPreference("SelectedCountryCode", countryObj.CountryCode);
                Project9Android.Util.Utility.SetUserPreference("SelectedCountryName", countryObj.CountryName);
                Project9Android.Util.Utility.SetUserPreference("TELECODE", countryObj.TeleCode);
                // Result.Ok with these extras reaches the starting activity's result callback once
                // Finish closes this screen.
                SetResult(Result.Ok, result);
                Finish();
            }
            catch (Exception ex)
            {
                Log.Error("ERROR::", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        /// <summary>
        /// Acts only when there is text. Setting Text to empty also fires Search_AfterTextChange,
        /// which rebinds the cached list and hides the button. The lines below then rebuild and
        /// rebind the list once more.
        /// </summary>
        private void ClearSearchText_Click(object sender, EventArgs e)
        {
            try
            {
                var text = FindViewById<EditText>(Resource.Id.auto_complete).Text;
                if (!string.IsNullOrEmpty(text))
                {
                    FindViewById<EditText>(Resource.Id.auto_complete).Text = string.Empty;
                    FindViewById<EditText>(Resource.Id.auto_complete).Hint = "search...";
                    FindViewById<TextView>(Resource.Id.ClearTextButton).Visibility = ViewStates.Gone;
                    HideSoftKeyboard(this);
                    // The static list is rebuilt from GetCountryModle and sorted by name before rebinding.
                    countries = GetCountryModle().OrderBy(m => m.CountryName).ToList();
                    PopulateListData(countries);
                }
            }
            catch (Exception ex)
            {
                Log.Error("ERROR::", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        /// <summary>
        /// Binds the cached list and attaches the search, clear and item click handlers. OnCreate
        /// reaches it once per instance; a second call would attach each handler twice.
        /// </summary>
        private void PopulateCountries()
        {
            try
            {                
                // A null list means loading failed. The alert is shown instead and nothing is
                // bound.
                if (countries == null)
                {
                    new Alert(this, AlertType.INFO, String.Empty, "Trouble in loading the countries. If problem persists, please restart and try again.", "ok", "", true);
                    return;
                }
                // Sorting again here covers the cached path, where OnCreate binds without the
                // worker-thread sort.
                countries = countries.OrderBy(m => m.CountryName).ToList();
                this.FindViewById<ImageView>(Resource.Id.search_icon).SetColorFilter(Android.Graphics.Color.Gray);
                FindViewById<EditText>(Resource.Id.auto_complete).AfterTextChanged += Search_AfterTextChange;
                FindViewById<TextView>(Resource.Id.ClearTextButton).Click += ClearSearchText_Click;
                Utility.SetTypeFaceRobotoLight(this, FindViewById<EditText>(Resource.Id.auto_complete), "", TypefaceStyle.Normal);
                adapter = new GeoCountriesDataAdapter(this, countries);
                listview = FindViewById<ListView>(Resource.Id.listView_search_results);
                listview.ItemClick += Listview_ItemClick;
                if (listview != null)
                {
                    listview.Adapter = adapter;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        /// <summary>
        /// A null list leaves the current adapter in place; otherwise the ListView gets a new
        /// adapter over exactly this list.
        /// </summary>
        private void PopulateListData(List<GeoCountry> list)
        {
            try
            {                
                if (list == null)
                {
                    return;
                }
                adapter = new GeoCountriesDataAdapter(this, list);
                listview.Adapter = adapter;                
            }
            catch (Exception ex)
            {
                Log.Error("SAMPLEORG", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        /// <summary>
        /// Posting to a Handler defers the work until the current event has been handled. With no
        /// focused view there is no window token, so nothing is hidden.
        /// </summary>
        private void HideSoftKeyboard(Activity activity)
        {
            new Handler().Post(() =>
            {
                View currentFocus = activity.CurrentFocus;
                if (currentFocus != null)
                {
                    InputMethodManager inputMethodManager = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
                    inputMethodManager.HideSoftInputFromWindow(currentFocus.WindowToken, HideSoftInputFlags.None);
                }
            });
        }
    }
}
