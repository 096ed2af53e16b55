/*
 * Shows a group's card built from a JSON-serialized Groups object passed in the
 * "GroupsDataDetails" intent extra. OnCreate deserializes it into groupDetails, fills in the name,
 * description and member counts, picks a lock-type icon and starts the group image download. The
 * admin, moderator and member rows share ShowGroupMembers_Click and are told apart by string tags.
 * Only the member row leads anywhere: it re-serializes the stored groupDetails into a
 * GroupMembersActivity intent. Back, up and the back image all finish the screen, while the home
 * image returns to HomeActivity.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;

using Project9Android.Fragments;
using Project9Android.Util;

using PCLServiceLib;
using Project9Entities.Entities;
using Project9Entities.Helpers;

using Newtonsoft.Json;

using Square.Picasso;
using Android.Util;

namespace Project9Android.Activities
{
	[Activity (Label = "ChatGroupCardActivity", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]			
	public class ChatGroupCardActivity : BaseActivity
	{
		/// <summary>
		/// Set only when the extra holds data. The row click handlers are wired in the same branch,
		/// so ShowGroupMembers_Click never runs while this is null.
		/// </summary>
		private Project9Entities.Entities.Groups groupDetails;
		/// <summary>
		/// The toolbar up arrow closes this screen; other items, and any item whose handling threw,
		/// fall through to the base implementation.
		/// </summary>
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
			try{
				base.OnCreate (savedInstanceState);
				SetContentView (Resource.Layout.fragment_chatgroup_card);
				this.Title = string.Empty;
				SupportActionBar.SetDisplayHomeAsUpEnabled (true);

				ImageView txtMessageBtn = FindViewById <ImageView>(Resource.Id.txtMessageBtn);
				txtMessageBtn.Click += OpenGroupChatWindow_Click;

				var btnback = FindViewById<ImageView>(Resource.Id.btnback);
				btnback.Click += (sender, e)=>{
					this.Finish();
				};

				var homgpbtn = FindViewById<ImageView>(Resource.Id.homebtngp);
				homgpbtn.Click +=  (sender, e)=>{
					try{
						var intent = new Intent (this, typeof(HomeActivity));
						// ClearTop brings an existing HomeActivity in the task to the front and
						// closes the activities stacked above it, including this card.
						intent.SetFlags (ActivityFlags.ClearTop);
						StartActivity (intent);
					}catch(Exception ex){
						ExceptionHandler.Instance.HandleException (ex, this);
					}
				};
				var groupDetailsString = Intent.GetStringExtra ("GroupsDataDetails");
				// Without the extra nothing is filled or wired, leaving the layout's default texts
				// and rows with no click handling.
				if (!string.IsNullOrEmpty (groupDetailsString)) {
					groupDetails = JsonConvert.DeserializeObject<Project9Entities.Entities.Groups> (groupDetailsString);
					FindViewById<TextView> (Resource.Id.txtViewGroup).Text = groupDetails.Name;
					FindViewById<TextView> (Resource.Id.txtgpdesccontent).Text = groupDetails.Description;
					FindViewById<TextView> (Resource.Id.txtgpholdmemberscontents).Text = groupDetails.GroupMembersCount.ToString ();
					FindViewById<TextView> (Resource.Id.txtgpholhrmemberscontents).Text = groupDetails.HierarchyMembersCount.ToString ();

					var adminsLay = FindViewById<LinearLayout> (Resource.Id.adminsLay);
					adminsLay.Click += ShowGroupMembers_Click;

					var modLay = FindViewById<LinearLayout> (Resource.Id.modLay);
					modLay.Click += ShowGroupMembers_Click;

					var membersLay = FindViewById<LinearLayout> (Resource.Id.membersLay);
					membersLay.Click += ShowGroupMembers_Click;

					// ShowGroupMembers_Click reads these tags to tell the three rows apart.
					FindViewById<LinearLayout> (Resource.Id.adminsLay).Tag = "admin";
					FindViewById<LinearLayout> (Resource.Id.modLay).Tag = "moderator";
					FindViewById<LinearLayout> (Resource.Id.membersLay).Tag = "member";

					// The match ignores case: a mode of "ReadOnly" gives the grey lock, while a
					// null, empty or any other mode gives the other icon.
					int resourceID = !string.IsNullOrEmpty (groupDetails.CommunicationMode) && groupDetails.CommunicationMode.ToLower ().Equals ("readonly") ? Resource.Drawable.group_greylock : Resource.Drawable.group_flayer;
					FindViewById<ImageView> (Resource.Id.GroupTypeIcon).SetImageResource (resourceID);

					if (!string.IsNullOrEmpty (groupDetails.ImageUrl)) {
						var ivThumbail = FindViewById<ImageView> (Resource.Id.imgGroup);
						// Full URLs are kept as they are; a relative path such as "g/1.png" gets
						// the CDN prefix, giving IMAGECDNPATH + "g/1.png".
						string imgurl = groupDetails.ImageUrl.Contains ("http") ? groupDetails.ImageUrl : LibraryConstants.IMAGECDNPATH + groupDetails.ImageUrl;
						BeginDownloadingImage (ivThumbail, imgurl, this, false, "H", null);
					}

				}

				// Fonts are applied whether or not group data arrived.
				Utility.SetTypeFacePoppinsLight(this, FindViewById<TextView>(Resource.Id.txtViewGroup), TypefaceStyle.Normal);
				Utility.SetTypeFacePoppinsLight(this, FindViewById<TextView>(Resource.Id.txtgpdesccontent), TypefaceStyle.Normal);
				Utility.SetTypeFacePoppinsLight(this, FindViewById<TextView>(Resource.Id.txtgpholdmembers), TypefaceStyle.Normal);
				Utility.SetTypeFacePoppinsLight(this, FindViewById<TextView>(Resource.Id.txtgpholhrmembers), TypefaceStyle.Normal);
				Utility.SetTypeFacePoppinsLight(this, FindViewById<TextView>(Resource.Id.txtgpadmins), TypefaceStyle.Normal);
				Utility.SetTypeFacePoppinsLight(this, FindViewById<TextView>(Resource.Id.txtgpmoderators), TypefaceStyle.Normal);
				Utility.SetTypeFacePoppinsLight(this, FindViewById<TextView>(Resource.Id.txtgpmembers), TypefaceStyle.Normal);
				Utility.SetTypeFacePoppinsLight(this, FindViewById<TextView>(Resource.Id.txtgpholdmemberscontents), TypefaceStyle.Normal);
				Utility.SetTypeFacePoppinsLight(this, FindViewById<TextView>(Resource.Id.txtgpholhrmemberscontents), TypefaceStyle.Normal);
				Utility.SetTypeFacePoppinsLight(this, FindViewById<TextView>(Resource.Id.txtgpadminscontents), TypefaceStyle.Normal);
				Utility.SetTypeFacePoppinsLight(this, FindViewById<TextView>(Resource.Id.txtgpmoderatorscontents), TypefaceStyle.Normal);

			}catch(Exception ex){
				Log.Error("error", ex.Message);
				ExceptionHandler.Instance.HandleException (ex, this);
			}
		}
		private void OpenGroupChatWindow_Click(object sender, EventArgs e)
		{
		}

		private void ShowGroupMembers_Click(object sender, EventArgs e)
		{
			try{
				// The sender is one of the three layouts tagged in OnCreate, so the tag names the
				// row that was tapped.
				var memberType =((sender as LinearLayout).Tag).ToString();

				// Only "member" opens a screen; "admin" and "moderator" show a toast instead.
				if(!string.IsNullOrEmpty(memberType) && memberType.Equals("member")){
					var intent = new Intent (this, typeof(GroupMembersActivity));
					// Uses the same extra key as this screen's input, so the next screen receives
					// the group in the form read here.
					intent.PutExtra ("GroupsDataDetails", JsonConvert.SerializeObject(groupDetails));
					StartActivity (intent);
				}else{
					Toast.MakeText (this, "Nothing to show", ToastLength.Long).Show ();
				}
			}catch(Exception ex){
				Log.Error ("ERROR::", ex.Message);
				ExceptionHandler.Instance.HandleException (ex, this);
			}
		}

	}
}
