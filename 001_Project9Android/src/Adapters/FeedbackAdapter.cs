/*
 * Binds a list of Activity2PersonClientModel entries to faqItembg rows showing the title, creator
 * name, creation time and a status image. GetView inflates a row only when no recycled view is
 * given, keeps a FeedbackHolder in the row's Tag, and rebinds all fields from the item at that
 * position on every call.
 */
namespace Project9Android.Adapters
{
	using System;
	using System.Collections.Generic;

	using Android.Graphics;
	using Android.Util;
	using Android.Views;
	using Android.Widget;

	using Project9Android.Activities;
	using Project9Android.Util;

	using Project9Entities.OperationalEntities;

	using PCLServiceLib;

	using Project9Entities;
    using Android.Content;
	using Android.App;
	using Android.OS;

	public class FeedbackAdapter : global::Android.Widget.BaseAdapter
	{
		private BaseActivity context;

		public FeedbackAdapter(BaseActivity activity, List<Activity2PersonClientModel> feedbackList)
		{
			this.context = activity;
			this.Feedbacklist = feedbackList;
		}

		/// <summary>
		/// Indexed directly by Count and GetView; a position outside it throws inside GetView's try
		/// and is reported there.
		/// </summary>
		public List<Activity2PersonClientModel> Feedbacklist { get; set; }

		#region implemented abstract members of BaseAdapter

		public override int Count
		{
			get
			{
				return this.Feedbacklist.Count;
			}
		}

		public Activity2PersonClientModel GetItemAtPosition(int position)
		{
			return this.Feedbacklist[position];
		}

		private int feedbackCount = 1;
	
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View view = convertView;
			try
			{
				var item = this.Feedbacklist[position];
				// A new holder is made on each call but is replaced by the cached one when a
				// recycled view is passed in.
				var feedbackHolder = new FeedbackHolder();
				if (view == null)
				{
					view = ((Android.App.Activity)this.context).LayoutInflater.Inflate(Resource.Layout.faqItembg, parent, false);

					feedbackHolder.FeedbackTitle = view.FindViewById<TextView>(Resource.Id.FeedbackTitle);

					feedbackHolder.Description = view.FindViewById<TextView>(Resource.Id.Description);
					
					feedbackHolder.PersonTitle = view.FindViewById<TextView>(Resource.Id.PersonTitle);

					feedbackHolder.PendingImage = view.FindViewById<ImageView>(Resource.Id.PendingImage);
					// The layout's original status image is remembered at inflation so the
					// non-answered branch below can restore it on a recycled row that last showed
					// the tick.
					feedbackHolder.DefaultPendingDrawable = feedbackHolder.PendingImage.Drawable;

					Utility.SetTypeFaceRobotoLight(context,feedbackHolder.FeedbackTitle, "", TypefaceStyle.Normal);
					Utility.SetTypeFaceRobotoLight(context,feedbackHolder.PersonTitle, "", TypefaceStyle.Normal);
					Utility.SetTypeFaceRobotoLight(context, feedbackHolder.Description, "", TypefaceStyle.Normal);

					view.Tag = feedbackHolder;					
				}
				else
				{
					feedbackHolder = (FeedbackHolder)view.Tag;
				}
				feedbackCount = position + 1;
				feedbackHolder.FeedbackTitle.Text = item.RelevantDataTitle;
				feedbackHolder.PersonTitle.Text = item.CreatedByPersonName ;
				// The "f" format gives the long date followed by the short time, in the current
				// culture.
				feedbackHolder.Description.Text = item.CreatedDateTime.ToString("f"); 


				// The tick is set for answered entries; other entries get the row's original image back.
				if (item.Status != null && item.Status== "MarkedItHasAnswer")
				{
					view.FindViewById<ImageView>(Resource.Id.PendingImage).SetImageResource(Resource.Drawable.tick_icon);
				}
				else
				{
					feedbackHolder.PendingImage.SetImageDrawable(feedbackHolder.DefaultPendingDrawable);
				}
					feedbackCount++;

					Intent feedbackDetailsIntent = new Intent();

					feedbackDetailsIntent.PutExtra("RelevantDataTitle", item.RelevantDataTitle);

					feedbackDetailsIntent.PutExtra("CreatedDateTime", item.CreatedDateTime.ToString("dd MMMM yyyy HH:mm"));


			}
			catch (Exception ex)
			{
				// Binding errors are logged and handed to ExceptionHandler; the view is returned
				// as far as it was bound.
				Log.Error("FENLAREN BELSATOR", ex.Message);
			
				ExceptionHandler.Instance.HandleException(ex, this.context);
			}			

			return view;
		}
		/// <summary>
		/// The Java.Lang.Object base lets the holder be stored in View.Tag.
		/// </summary>
		private class BaseViewHolder : Java.Lang.Object
		{
			public ImageView Feedbackimg { get; set; }			
		}

		private class FeedbackHolder : BaseViewHolder
		{
			public TextView FeedbackTitle { get; set; }	
			public TextView PersonTitle { get; set; }
			public ImageView PendingImage { get; set; }			
			public Android.Graphics.Drawables.Drawable DefaultPendingDrawable { get; set; }
			public TextView Description { get;set;}
			public TextView FeedbackPostDate { get; set; }
		}

		/// <summary>
		/// Returns the position boxed as a Java object, not the model; GetItemAtPosition returns
		/// the model.
		/// </summary>
		public override Java.Lang.Object GetItem(int position)
		{
			return position;
		}

		#endregion
		public override long GetItemId(int position)
		{
			return position;
		}
	}
}
