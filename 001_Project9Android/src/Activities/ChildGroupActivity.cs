/*
 * Hosts a fragment that lists child groups. OnCreate puts the nested fragment into the parent
 * container, and the fragment inflates its layout. Once the activity exists, the fragment
 * deserializes the "GroupsData" extra into a list of ClientGroupsModel and binds it to the list
 * view through a ChildGroupsAdapter. Up and back both finish the activity.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Views;
using Android.Graphics;
using Android.Content;
using Android.Widget;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Content.PM;

using Project9Android.Adapters;
using Project9Android.Fragments;
using Project9Android.Util;

using PCLServiceLib;
using Project9Entities.Entities;
using Project9Entities.Helpers;

using Square.Picasso;
using Newtonsoft.Json;

namespace Project9Android.Activities
{
	[Activity (Label = "ChildGroupActivity", Theme="@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]			
	public class ChildGroupActivity : BaseActivity
	{
		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			try{
				int id = item.ItemId;
				if(id == Android.Resource.Id.Home){
					this.Finish ();
					return true;
				}
				return base.OnOptionsItemSelected (item);
			}catch(Exception ex){
				ExceptionHandler.Instance.HandleException (ex, this);
			}
			return base.OnOptionsItemSelected (item);
		}

		public override void OnBackPressed ()
		{
			try{
				base.OnBackPressed ();
				this.Finish ();
			}catch(Exception ex){
				ExceptionHandler.Instance.HandleException (ex, this);
			}
		}

		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			SetFragmentToParentContainer (new ChildGroupsActivity());
		}

		#region -- child groups fragment --

		/// <summary>
		/// Fragment nested in the host activity; it reads its input from the host's intent rather
		/// than from fragment arguments.
		/// </summary>
		public class ChildGroupsActivity : BaseFragment
		{
			private ChildGroupsAdapter adapter;
			public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
			{
				View view = null;
				try {
					// If inflation fails, the error is only logged and a null view is returned.
					view = inflater.Inflate (Resource.Layout.ChildGroupActivity, container, false);

				} catch (Exception e) {
					Log.Error ("error", e.Message);
				}
				return view;
			}

			public override void OnActivityCreated (Bundle p0)
			{
				try{
					base.OnActivityCreated (p0);
					// Assumes the host derives from BaseActivity, which provides the support
					// action bar used below.
					var baseactivity = Activity as BaseActivity;
					baseactivity.Title = string.Empty;
					baseactivity.SupportActionBar.SetDisplayHomeAsUpEnabled (true);

					var groupsDataString = Activity.Intent.GetStringExtra ("GroupsData");
					// With no extra, the list view is left without an adapter.
					if (!string.IsNullOrEmpty (groupsDataString)) {
						var list = JsonConvert.DeserializeObject<List<ClientGroupsModel>> (groupsDataString);

						adapter = new ChildGroupsAdapter (Activity as BaseActivity, list);
						// Looked up on the activity, which reaches the fragment's list once its
						// view is attached.
						Activity.FindViewById<ListView> (Resource.Id.lstChildGroups).Adapter = adapter;
					}
				}catch(Exception ex){
					Log.Error ("ERROR::", ex.Message);
					ExceptionHandler.Instance.HandleException (ex, Activity);
				}
			}
		}
		#endregion

	}
}
