/*
 * Binds analytics comment records to rows showing the commenter's picture, name, comment text and
 * formatted date. GetView reads one Analytic2Activity from CommentsAnalyticsList and inflates a
 * CommentRowLayout only when no recycled view is supplied. It keeps the row's views in a
 * ViewHolder in Tag and builds a profile picture URL from the item's PersonId. That URL goes to
 * the activity's BeginDownloadingImage, and the texts are filled after it.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Newtonsoft.Json.Linq;
using PCLServiceLib;
using Project9Android;
using Project9Android.Util;
using Project9Entities.Entities;

namespace Project9Android.Adapters
{
    public class CommentListDataAdapter : BaseAdapter<Analytic2Activity>
	{
		/// <summary>
		/// BeginDownloadingImage is called on this context, and it is cast to Activity for its
		/// LayoutInflater.
		/// </summary>
		BaseActivity context;
		private List<Analytic2Activity> listOfThreads;

		public CommentListDataAdapter (
		BaseActivity context, List<Analytic2Activity> chatThreads) : base ()
		{
			this.context = context;
			// The chained assignment writes the same list into listOfThreads twice, once directly
			// and once through the property setter.
			listOfThreads = CommentsAnalyticsList = chatThreads;
        }

        /// <summary>
        /// Gets or sets the list of comments analytics.
        /// </summary>
        /// <value>The list of comments analytics.</value>
        public List<Analytic2Activity> CommentsAnalyticsList
        {
			get {
				// A null list reads as a new empty list, so no rows are shown.
				if (listOfThreads == null) {
					return new List<Analytic2Activity> ();
				}
				return listOfThreads;
			}
			set {
				listOfThreads = value;
			}
		}

		public override int Count {
			get { return CommentsAnalyticsList.Count; }
		}

		public override Analytic2Activity this [int position] {
			get { return CommentsAnalyticsList [position]; }
		}

		public class ViewHolder : Java.Lang.Object
		{
            public  TextView UserName { get; set; }
            public TextView Comment { get; set; }
            public TextView CommentedDate { get; set; }
            public ImageView CommentedPersonImage { get; set; }
        }

        /// <summary>
        /// Gets the view.
        /// </summary>
        /// <returns>The view.</returns>
        /// <param name="position">Position.</param>
        /// <param name="convertView">Convert view.</param>
        /// <param name="parent">Parent.</param>
        public override View GetView (int position, View convertView, ViewGroup parent)
		{
			View row = convertView;
			ViewHolder viewHolder = null;
			try {
				var item = CommentsAnalyticsList [position];
				// Any non-null recycled view is reused and its Tag is cast to ViewHolder, so every
				// view passed back must have been inflated by this adapter.
				if (row == null) {
					viewHolder = new ViewHolder ();
                    row = ((Android.App.Activity)context).LayoutInflater.Inflate(Resource.Layout.CommentRowLayout, parent, false);
                    viewHolder.CommentedPersonImage = row.FindViewById<ImageView>(Resource.Id.badgedilog_imgBadgeImage);
                    viewHolder.UserName = row.FindViewById<TextView>(Resource.Id.commentrow_txtUserName);
                    viewHolder.Comment = row.FindViewById<TextView>(Resource.Id.commentrow_txtComment);
                    viewHolder.CommentedDate = row.FindViewById<TextView>(Resource.Id.commentrow_txtCommentedDate);
                    Utility.SetTypeFaceRobotoRegular(context, viewHolder.UserName);
                    // The light typeface is applied to the date and the comment once, when the row
                    // is inflated.
                    Utility.SetTypeFaceRobotoLight(context, viewHolder.CommentedDate, string.Empty);
                    Utility.SetTypeFaceRobotoLight(context, viewHolder.Comment, string.Empty);
                    row.Tag = viewHolder;
                } else {
					viewHolder = (ViewHolder)row.Tag;
                }
                // For PersonId 42, the URL is the CDN prefix followed by
                // "Images/ProfileImages/42_BigImage.jpg". The download starts on every bind, for
                // both new and recycled rows.
                context.BeginDownloadingImage(viewHolder.CommentedPersonImage, LibraryConstants.IMAGECDNPATH + "Images/ProfileImages/" + item.PersonId.ToString() + "_BigImage.jpg" ,context);
                // An empty or null PersonName falls back to a fixed placeholder name.
                viewHolder.UserName.Text = !string.IsNullOrEmpty(item.PersonName)? item.PersonName: "FENLAREN BELSATOR";

                // System.Exception is written out in full because Java.Lang, also imported, has
                // its own Exception type. If the value cannot be converted, the row shows today's
                // date in dd/MM/yy instead.
                try {
                    // "f" is the current culture's long date with short time pattern.
                    viewHolder.CommentedDate.Text = Convert.ToDateTime(item.CreatedDateTime).ToString("f");
                }
                catch (System.Exception) {
                    viewHolder.CommentedDate.Text = DateTime.Now.ToString("dd/MM/yy");
                }
                // The comment body comes from Data1.
                viewHolder.Comment.Text = item.Data1;
            } catch (System.Exception ex) {
				// Any other error is logged and sent to the handler, and the row is returned as
				// far as it was filled.
				Android.Util.Log.Debug ("Error", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, context);
			}
			return row;
		}

		/// <summary>
		/// The Java-side item is the position number; GetItemAtPosition returns the model.
		/// </summary>
		public override Java.Lang.Object GetItem (int position)
		{
			return position;
		}

		public override long GetItemId (int position)
		{
			return position;
		}
       


        /// <summary>
        /// Gets the item at position.
        /// </summary>
        /// <returns>The item at position.</returns>
        /// <param name="position">Position.</param>
        public Analytic2Activity GetItemAtPosition(int position)
        {
			// This throws ArgumentOutOfRangeException for a position outside 0..Count-1.
			return CommentsAnalyticsList [position];
		}

	}
}
