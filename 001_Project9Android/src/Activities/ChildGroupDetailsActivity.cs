/*
 * Shows a child group's card inside a fragment that reuses the chat group card layout. The host
 * activity puts the fragment in its container. Once the activity exists, the fragment turns the
 * home image into a visible globe button that opens HomeActivity. It then deserializes the
 * "GroupsDataDetails" extra as a ClientGroupsModel and fills in the name, description and the two
 * member counts. Unlike the chat group card, it sets no row click handlers and no group image. Up
 * and back finish the activity.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

using Project9Android.Util;

using Project9Android.Fragments;
using Project9Entities.Helpers;

using Newtonsoft.Json;

using Square.Picasso;

namespace Project9Android.Activities
{
	[Activity (Label = "ChatGroupCardsActivity", Theme="@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]			
	public class ChildGroupDetailsActivity : BaseActivity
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
			SetFragmentToParentContainer (new ChildGroupDetailActivity());
		}

		#region - - group card detail - -

		public class ChildGroupDetailActivity : BaseFragment
		{
			public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
			{
				View view = null;
				try {
					// Uses the same layout as the chat group card screen, so the view ids used
					// below refer to that layout's views.
					view = inflater.Inflate (Resource.Layout.fragment_chatgroup_card, container, false);
				
				} catch (Exception e) {
					Log.Error ("error", e.Message);
				}
				return view;
			}

			public override void OnActivityCreated (Bundle p0)
			{
				try{
					base.OnActivityCreated (p0);
					var baseactivity = Activity as BaseActivity;
					baseactivity.Title = string.Empty;
					baseactivity.SupportActionBar.SetDisplayHomeAsUpEnabled (true);
					// Forced visible and given the globe drawable, so this screen shows a home
					// button whatever the layout's default state.
					Activity.FindViewById <ImageView>(Resource.Id.homebtngp).Visibility = ViewStates.Visible;
					Activity.FindViewById <ImageView>(Resource.Id.homebtngp).SetImageResource (Resource.Drawable.globe);
					Activity.FindViewById <ImageView>(Resource.Id.homebtngp).Click += (sender, e) => {
						try{
							// Started without flags, unlike the chat group card's home button,
							// which uses ClearTop.
							var intent = new Intent(Activity, typeof(HomeActivity));
							StartActivity(intent);
						}catch(Exception ex){
							ExceptionHandler.Instance.HandleException (ex, Activity);
						}
					};

					var groupDetailsString = Activity.Intent.GetStringExtra ("GroupsDataDetails");
					// Without the extra, the card keeps the layout's default texts.
					if (!string.IsNullOrEmpty (groupDetailsString)) {
						// Read as ClientGroupsModel, the same model the child group list is
						// deserialized into.
						var groupDetails = JsonConvert.DeserializeObject<ClientGroupsModel> (groupDetailsString);
						Activity.FindViewById<TextView> (Resource.Id.txtViewGroup).Text = groupDetails.Name;
						Activity.FindViewById<TextView> (Resource.Id.txtgpdesccontent).Text = groupDetails.Description;
						Activity.FindViewById<TextView> (Resource.Id.txtgpholdmemberscontents).Text = groupDetails.GroupMembersCount.ToString();
						Activity.FindViewById<TextView> (Resource.Id.txtgpholhrmemberscontents).Text = groupDetails.HierarchyMembersCount.ToString();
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
