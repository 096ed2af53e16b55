/*
 * Lets the user pick a city of a given state and returns it to the caller. OnCreate needs both the
 * "COUNTRY" and "STATECODE" extras. It shows a progress dialog, loads the cities on a thread-pool
 * thread and switches back to the UI thread to bind them, dismissing the dialog after binding, on
 * an empty result and on each load error. Typing in the search box rebuilds the adapter from a
 * filtered copy of cityList, and tapping a row sends the city name back under "CITY" with
 * Result.FirstUser. The adapter field is replaced together with the list view's adapter, so click
 * positions map to the rows currently shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Graphics;
using Android.Locations;
using Android.Widget;
using Android.Util;
using Android.Text;
using Android.Views.InputMethods;
using Android.Content.PM;

using Project9Android.Fragments;
using Project9Android.Adapters;
using Project9Android.Util;

using PCLServiceLib;
using Project9Entities.Entities;
using Project9Entities.Helpers;

using Square.Picasso;
using Newtonsoft.Json;
using System.Threading;

namespace Project9Android.Activities
{
	[Activity (Label = "ChooseStateActivity", Theme="@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]			
	public class CityActivity : BaseActivity
	{
		/// <summary>
		/// Holds the full result of the lookup; searches filter from it, and clearing the search
		/// restores it.
		/// </summary>
		private List<GeoCity> cityList;
		private List<GeoCity> tempArrayList = null;
		private ListView listview;
		private GeoCitiesDataAdapter adapter;

		/// <summary>
		/// Any touch that reaches the activity itself hides the keyboard and is reported as
		/// consumed.
		/// </summary>
		public override bool OnTouchEvent (MotionEvent e)
		{
			try{
				HideSoftKeyboard (this);
			}catch(Exception ex){
				Log.Error ("YUVA BELSATOR", ex.Message);
				ExceptionHandler.Instance.HandleException (ex, this);
			}
			return true;
		}

		//menu
		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			int id = item.ItemId;

			if (id == Android.Resource.Id.Home)
			{
				Finish ();
			}

			return base.OnOptionsItemSelected (item);
		}


		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			try{
				SetContentView (Resource.Layout.ChooseState);

				var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.mytoolbar);
				toolbar.Visibility = ViewStates.Visible;
				SetSupportActionBar (toolbar);
				SupportActionBar.Title = "choose city";
				SupportActionBar.SetDisplayHomeAsUpEnabled (true);

				BaseFragment.CurrentActivity = this;
				Utility.ShowProgressDialogWithOutHeader (this, "loading cities...", "");

				FindViewById<LinearLayout> (Resource.Id.linlayoutsearch).Visibility = ViewStates.Gone;//hide search

				FindViewById<ImageView>(Resource.Id.imgSearch).SetColorFilter (Color.Gray);
				FindViewById<EditText>(Resource.Id.straight_line).AfterTextChanged += Search_AfterTextChange;

				FindViewById <TextView>(Resource.Id.clearsearch).Click += ClearSearchText_Click;

				var countryCode = Intent.GetStringExtra ("COUNTRY");
				var stateCode = Intent.GetStringExtra ("STATECODE");
				// If either extra is missing, no lookup is started.
				if (!string.IsNullOrEmpty (countryCode) && !string.IsNullOrEmpty (stateCode)) {
					ThreadPool.QueueUserWorkItem (new WaitCallback (t => {
						try{
							// Runs off the UI thread; views are only touched inside RunOnUiThread
							// below.
							cityList = Utility.GetCitiesOfState(this, countryCode, stateCode);

							RunOnUiThread(()=>{
								try{
									// An empty or missing result shows an info alert and leaves
									// the list without an adapter.
									if(cityList == null || cityList.Count <= 0){
										new Alert (this, AlertType.INFO, string.Empty, "no cities found for selected state", "Ok", "", true);
										Utility.DismissProgressDialogWithOutHeader ();
										return;
									}

									adapter = new GeoCitiesDataAdapter (this, cityList);

									listview = FindViewById<ListView> (Resource.Id.listview);
									listview.ItemClick += CityListview_ItemClick;

									if (listview != null) {
										listview.Adapter = adapter;
									}
									Utility.DismissProgressDialogWithOutHeader ();
								}catch(Exception ex){
									Log.Error ("ERROR::", ex.Message);
									ExceptionHandler.Instance.HandleException (ex, this);
								}
							});

						} catch (InternalCommunicationException ex) {
							RunOnUiThread (()=> {
								Utility.DismissProgressDialogWithOutHeader ();
								Alert dialog = null;
								// "retry" (the second button) starts the screen again, which
								// repeats the lookup; "ok" only closes the dialog.
								dialog = new Alert (this, AlertType.ERROR, string.Empty, ex.Message, "ok", "retry", true);
								dialog.Click += (o, e)=> {
									AlertResult result = (AlertResult)o;
									switch (result) {
									case AlertResult.NEUTRAL: {
											dialog.Dismiss ();
											Recreate ();
											break;
										}
									case AlertResult.POSITIVE: {
											dialog.Dismiss ();
											break;
										}
									default: {
											dialog.Dismiss ();
											break;
										}
									}
								};
							});
						} catch (ConnectivityException ex) {
							// Connectivity failures and any other error get the same handling: log
							// the error, dismiss the dialog and hand the error to the shared
							// handler.
							RunOnUiThread (() => {
								Log.Error ("ERROR::", ex.Message);
								Utility.DismissProgressDialogWithOutHeader ();
								ExceptionHandler.Instance.HandleException (ex, this);
							});
						} catch (Exception ex) {
							RunOnUiThread (() => {
								Log.Error ("ERROR::", ex.Message);
								Utility.DismissProgressDialogWithOutHeader ();
								ExceptionHandler.Instance.HandleException (ex, this);
							});
						}
					}));
				}

				Utility.SetTypeFaceRobotoLight (this, FindViewById<EditText> (Resource.Id.straight_line), "", TypefaceStyle.Normal);
			}catch(Exception ex){
				Log.Error ("ERROR::", ex.Message);
				ExceptionHandler.Instance.HandleException (ex, this);
			}
		}



		private void Search_AfterTextChange(object sender, AfterTextChangedEventArgs e){
			try{
				var txtAuto = sender as EditText;

				FindViewById<TextView>(Resource.Id.clearsearch).Visibility = ViewStates.Visible;

				// Until the lookup finishes, cityList is null and typing leaves the list
				// unchanged.
				if (cityList != null) {
					List<GeoCity> filteredGeoStateList;
					if (!string.IsNullOrEmpty (txtAuto.Text)) {
						// Matching is by substring and ignores case: typing "ORT" keeps a city
						// named "Newport" but drops "Oakdale".
						filteredGeoStateList = ((tempArrayList == null) ? cityList : tempArrayList)
							.Where (m => m.CityName.ToLower ().Contains (txtAuto.Text.ToLower ())).ToList ();
					} else {
						// An emptied box brings back the whole base list and hides the clear
						// button.
						filteredGeoStateList = ((tempArrayList == null) ? cityList : tempArrayList);
						FindViewById<TextView>(Resource.Id.clearsearch).Visibility = ViewStates.Gone;
					}

					// A placeholder row is shown when nothing matches, and the item click handler
					// is removed so tapping it cannot return "No matches found" as a city.
					if (filteredGeoStateList == null || filteredGeoStateList.Count == 0) {
						GeoCity noresults = new GeoCity ();
						noresults.CityName = "No matches found";
						listview.ItemClick -= CityListview_ItemClick;
						filteredGeoStateList.Add (noresults);
					} else {
						// Removing before adding keeps a single subscription however many times
						// the text changes.
						listview.ItemClick -= CityListview_ItemClick;
						listview.ItemClick += CityListview_ItemClick;
					}
					PopulateListData (filteredGeoStateList);
				} 
			}catch(Exception ex){
				Log.Error ("ERROR::", ex.Message);
			}
		}

		private void CityListview_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			try{
				// Positions index the adapter built by the last PopulateListData call, so a tap on
				// a filtered list picks the city shown at that row.
				var dataToSend = adapter.GetItemAtPosition(e.Position);

				Intent returnIntent = new Intent();
				returnIntent.PutExtra("CITY", dataToSend.CityName);
				// The caller receives only the name, under the "CITY" key.
				SetResult(Result.FirstUser,returnIntent);
				Finish();
			}catch(Exception ex){
				Log.Error ("ERROR::", ex.Message);
				ExceptionHandler.Instance.HandleException (ex, this);
			}
		}

		private void ClearSearchText_Click(object sender, EventArgs e){
			try{
				var search = FindViewById<EditText>(Resource.Id.straight_line).Text;
				// Does nothing when the box is already empty.
				if (!string.IsNullOrEmpty (search)) {
					FindViewById<EditText> (Resource.Id.straight_line).Text = string.Empty;
					FindViewById<EditText> (Resource.Id.straight_line).Hint = "search...";
					FindViewById<TextView> (Resource.Id.clearsearch).Visibility = ViewStates.Gone;
					HideSoftKeyboard (this);
					// Setting the text above also fires Search_AfterTextChange with an empty box,
					// which re-adds the item click handler.
					PopulateListData (cityList);
				}
			}catch(Exception ex){
				Log.Error ("ERROR::", ex.Message);
				ExceptionHandler.Instance.HandleException (ex, this);
			}
		}

		private void PopulateListData(List<GeoCity> list){
			try{
				// A null list leaves the current adapter in place.
				if (list == null)
					return;

				adapter = new GeoCitiesDataAdapter (this, list);
				listview.Adapter = adapter;
			}catch(Exception ex){
				Log.Error ("YUVA BELSATOR", ex.Message);
				ExceptionHandler.Instance.HandleException (ex, this);
			}
		}


		private void HideSoftKeyboard (Activity activity)
		{
			// Posted so it runs after the current event is processed; with no focused view,
			// nothing is hidden.
			new Handler ().Post (() => {
				View view = activity.CurrentFocus;
                if (view != null)
				{
					InputMethodManager imm = (InputMethodManager)activity.GetSystemService (Context.InputMethodService);
					imm.HideSoftInputFromWindow (view.WindowToken, 0);
				}
			});

		}

	}
}
