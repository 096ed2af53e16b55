/*
 * Fills a ListView with the people behind a list of Analytic2Activity entries and shows each
 * person's profile image, name and a time string built from CreatedDateTime. GetView inflates a
 * row once and keeps its views in a ViewHolder stored in the row's Tag, so recycled rows skip the
 * lookups. LikesAnalyticsList and ListOfThreads are two names for the same backing list.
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
using Android.Util;
using Project9Entities.OperationalEntities;
using Android.Content.PM;
using Project9Android.Util;
using Project9Entities.Entities;
using PCLServiceLib;

namespace Project9Android.Adapters
{
	public class LikedUsersListDataAdapter : BaseAdapter<Analytic2Activity>
	{
		BaseActivity context;
		List<Analytic2Activity> listOfThreads;

		public LikedUsersListDataAdapter (BaseActivity context,List<Analytic2Activity> chatThreads)
		{
			this.context = context;
			this.LikesAnalyticsList = chatThreads;

		}


		public List<Analytic2Activity> LikesAnalyticsList 		{
			get 			{
				// A null list reads as a new empty list on each access, so Count gives 0 instead
				// of failing; items added to that returned list are not kept.
				return listOfThreads == null ? new List<Analytic2Activity> () : listOfThreads;
			}
			set 			{
				listOfThreads = value;
			}
		}

		public List<Analytic2Activity> ListOfThreads 		{
			get 			{
				return listOfThreads == null ? new List<Analytic2Activity> () : listOfThreads;
			}
			set {
				listOfThreads = value;
			}
		}

		public override int Count {
			get {
				return LikesAnalyticsList.Count;
			}
		}

		/// <summary>
		/// The indexer and GetItemAtPosition return the model, while GetItem returns only the
		/// position.
		/// </summary>
		public override Analytic2Activity this [int position] {
			get {
				return LikesAnalyticsList[position];
			}
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			
			View view = convertView;
			ViewHolder holder = null;
			try {
				var chatData = LikesAnalyticsList[position];

				if (view == null) {
					holder = new ViewHolder ();

					view = context.LayoutInflater.Inflate (Resource.Layout.analytic_likes_listview, parent, false);

					holder.CommentedPersonImage = view.FindViewById<ImageView> (Resource.Id.userImage);
					holder.UserName = view.FindViewById<TextView> (Resource.Id.userNameTV);
					holder.CreatedDateTime = view.FindViewById<TextView> (Resource.Id.feedBackDate);

				    Utility.SetTypeFaceRobotoRegular (context, holder.UserName, TypefaceStyle.Normal);
					Utility.SetTypeFaceRobotoRegular (context, holder.CreatedDateTime, TypefaceStyle.Normal);

					view.Tag = holder;

				} else
					holder = view.Tag as ViewHolder;

				// Rows whose AnalyticType is anything other than "Like" have the thumbnail image
				// hidden.
				if(chatData.AnalyticType != "Like")
				{
					view.FindViewById<ImageView> (Resource.Id.thunmbView).Visibility = ViewStates.Gone;
				}
				// The image path is built from the person id; for example PersonId 42 gives
				// IMAGECDNPATH + "Images/ProfileImages/42_BigImage.jpg".
				context.BeginDownloadingImage (holder.CommentedPersonImage,
					LibraryConstants.IMAGECDNPATH + "Images/ProfileImages/" + chatData.PersonId.ToString () + "_BigImage.jpg",
					context, false,"H");
				// A null or empty name shows a fixed fallback text.
				holder.UserName.Text = string.IsNullOrEmpty(chatData.PersonName)? "FENLAREN BELSATOR": chatData.PersonName;
				holder.CreatedDateTime.Text = Utility.GetTimeString(chatData.CreatedDateTime);

			} catch (System.Exception ex) {
				// The error is logged and reported, and the row is still returned; it is null if
				// inflation itself failed.
				Log.Debug ("Error",ex.Message );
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

		public class ViewHolder : Java.Lang.Object
		{
			public TextView UserName { get; set; }

			public TextView CreatedDateTime { get; set; }

			public ImageView CommentedPersonImage { get; set; }

		}

		public Analytic2Activity GetItemAtPosition(int position) {
			return LikesAnalyticsList [position];
		}
	}
}
