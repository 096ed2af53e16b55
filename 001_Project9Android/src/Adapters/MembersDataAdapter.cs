/*
 * Lists members in a ListView. Each row shows a profile image, the name, the F9 text in the
 * Designation view, and the first non-empty value of Address, City and State. GetView reuses a
 * recycled row only when it is a LinearLayout, reading its ViewHolder from Tag; otherwise it
 * inflates member_items again. SetListToAdapter and RemoveItem change the backing list without
 * redrawing, so callers need NotifyDataSetChanged afterwards.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Project9Entities.OperationalEntities;
using Android.Content.PM;
using Project9Android.Util;
using Project9Entities.Entities;
using PCLServiceLib;

namespace Project9Android.Adapters
{
	public class MembersDataAdapter : BaseAdapter<PeopleClientModel>
	{
		BaseActivity context;
		List<PeopleClientModel> listOfThreads;

		public MembersDataAdapter (BaseActivity context,List<PeopleClientModel> membersList)
		{
			this.context = context;
			this.MembersDataList = membersList;

		}


		public List<PeopleClientModel> MembersDataList 		{
			get 			{
				// A null list reads as a new empty list on each access, so Count is 0 rather than
				// failing.
				return listOfThreads == null ? new List<PeopleClientModel> () : listOfThreads;
			}
			set 			{
				listOfThreads = value;
			}
		}

		public override int Count {
			get {
				return MembersDataList.Count;
			}
		}

		public override PeopleClientModel this [int position] {
			get {
				return MembersDataList[position];
			}
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{

			View view = convertView;
			ViewHolder holder = null;

			try {
				var listItem = MembersDataList [position];

                // A recycled view that is not a LinearLayout is inflated again instead of being
                // read for a holder.
                if (convertView == null || !(convertView is LinearLayout))
                {
					view = context.LayoutInflater.Inflate (Resource.Layout.member_items, parent, false);
					holder = new ViewHolder ();

					holder.ImageItem = view.FindViewById (Resource.Id.profileImageView)as ImageView;
                    holder.MemberName = view.FindViewById(Resource.Id.searchResultText) as TextView;
					holder.MobileNumber = view.FindViewById (Resource.Id.tv_number)as TextView;
					holder.Designation = view.FindViewById (Resource.Id.tv_Designation)as TextView;

					Utility.SetTypeFacePoppinsLight (context, holder.MemberName, TypefaceStyle.Normal);
					Utility.SetTypeFacePoppinsLight (context, holder.MobileNumber, TypefaceStyle.Normal);
					Utility.SetTypeFacePoppinsLight (context, holder.Designation, TypefaceStyle.Normal);

					view.Tag = holder;

				} else
					holder = view.Tag as ViewHolder;
				// When F4 is set, it is a path appended to IMAGECDNPATH; otherwise the path comes
				// from the member id, so Id 7 gives IMAGECDNPATH +
				// "Images/ProfileImages/7_BigImage.jpg".
				if (!string.IsNullOrEmpty (listItem.F4)) {
					context.BeginDownloadingImage (holder.ImageItem, LibraryConstants.IMAGECDNPATH + listItem.F4,
						context, true, string.Empty);
				} else {
					context.BeginDownloadingImage(holder.ImageItem,
						LibraryConstants.IMAGECDNPATH + "Images/ProfileImages/" + listItem.Id.ToString () + "_BigImage.jpg",
						context, true, string.Empty);
				}
				holder.Designation.Text = listItem.F9;
				holder.MemberName.Text = listItem.Name;
				// Takes the first non-empty value: with Address "", City null and State "S" the
				// row shows "S", and with all three empty it shows "N/A".
				holder.MobileNumber.Text = (!string.IsNullOrEmpty(listItem.Address))? listItem.Address : (!string.IsNullOrEmpty(listItem.City))? listItem.City : (!string.IsNullOrEmpty(listItem.State))? listItem.State : "N/A";
					


			} catch (System.Exception ex) {
				Android.Util.Log.Debug ("Error",ex.Message );
				ExceptionHandler.Instance.HandleException (ex, context);
			}

			return view;
		}

		public override Java.Lang.Object GetItem (int position)
		{
			return position;
		}

		public override long GetItemId (int position)
		{
			return position;
		}

		public void SetListToAdapter(List<PeopleClientModel> list)
		{
			this.MembersDataList = list;
		}

		public void RemoveItem (int position)
		{
			try {
				// The getter never returns null, so this check always passes. An invalid position,
				// or any removal while the backing list is null, throws
				// ArgumentOutOfRangeException, which ExceptionHandler handles.
				if (this.MembersDataList != null) {
					this.MembersDataList.RemoveAt(position);
				}
			} catch (System.Exception  ex) {
				ExceptionHandler.Instance.HandleException (ex, context);
			}
		}

		public class ViewHolder : Java.Lang.Object
		{
			public ImageView ImageItem { get; set; }

			public TextView MemberName { get; set; }

			public TextView MobileNumber { get; set; }

			public TextView Designation { get; set; }

		}

		public PeopleClientModel GetItemAtPosition(int position) {
			return MembersDataList [position]; 
		}
	}
}
