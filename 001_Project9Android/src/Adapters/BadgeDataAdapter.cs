/*
 * Feeds a list view with badge rows, each showing a badge's name, description and picture. The
 * badge list arrives through the constructor or SetListToAdapter and is read everywhere through
 * ListOfThreads. GetView builds or recycles the row for one position and caches its child views in
 * a ViewHolder stored in the row's Tag. Pictures are fetched by handing the row's ImageView and a
 * CDN URL to the activity's BeginDownloadingImage.
 */
using System;
using System.Collections.Generic;
using Android.Util;
using Android.Views;
using Android.Widget;
using PCLServiceLib;
using Project9Android;
using Project9Android.Util;
using Project9Entities.Masters;
using Square.Picasso;

namespace Project9Android.Adapters
{
    public class BadgeDataAdapter : BaseAdapter<Badge>
    {
        /// <summary>
        /// The activity inflates rows, starts image downloads and is passed to the exception
        /// handler; it is typed as BaseActivity because BeginDownloadingImage is called on it.
        /// </summary>
        BaseActivity context;
        private List<Badge> userBadgeList;

        public BadgeDataAdapter(
            BaseActivity context,
            List<Badge> chatThreads) : base()
        {
            this.context = context;
            ListOfThreads = chatThreads;
        }

        /// <summary>
        /// Gets or sets the list of user badges.
        /// </summary>
        /// <value>The list of user badges.</value>
        public List<Badge> ListOfThreads
        {
            get
            {
                // A null list reads as a new empty list, so Count is 0 and no rows are drawn. The
                // empty list is not stored back into the field.
                if (userBadgeList == null)
                {
                    return new List<Badge>();
                }
                return userBadgeList;
            }
            set
            {
                userBadgeList = value;
            }
        }

        public override int Count
        {
            get { return ListOfThreads.Count; }
        }

        public override Badge this[int position]
        {
            get { return ListOfThreads[position]; }
        }

        /// <summary>
        /// Holds the row's views, looked up once when the row is inflated and reused each time that
        /// row is recycled for another position.
        /// </summary>
        public class ViewHolder : Java.Lang.Object
        {
            public ImageView ImageItem { get; set; }
            public TextView SenderName { get; set; }
            public TextView Subject { get; set; }
            public TextView Message { get; set; }
            public TextView Description { get; set; }
            public TextView BadgTitle { get; set; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {

            View row = convertView;
            ViewHolder viewHolder = null;
            try
            {
                var item = ListOfThreads[position];
                // A recycled view is reused only when it is a LinearLayout. A missing or other
                // view gets a fresh CustomBadgeView row, whose holder goes into Tag for the else
                // branch to read back.
                if (convertView == null || !(convertView is LinearLayout))
                {
                    row = ((Android.App.Activity)context).LayoutInflater.Inflate(Resource.Layout.CustomBadgeView, parent, false);
                    viewHolder = new ViewHolder();
                    viewHolder.ImageItem = row.FindViewById(Resource.Id.badgedilog_imgBadgeImage) as ImageView;
                    viewHolder.Description = row.FindViewById(Resource.Id.customebadge_txtBadgDescription) as TextView;
                    viewHolder.BadgTitle = row.FindViewById<TextView>(Resource.Id.customebadge_txtBadgTitle);
                    // The typeface is set only at inflation, and recycled rows keep it.
                    Utility.SetTypeFaceRobotoRegular(context, viewHolder.Description);
                    row.Tag = viewHolder;
                }
                else
                {
                    viewHolder = (ViewHolder)row.Tag;
                }
                viewHolder.Description.Text = item.Description;
                viewHolder.BadgTitle.Text = item.Name;
                // With no image URL the download is skipped and the row's picture is cleared.
                if (!string.IsNullOrEmpty(item.ImageUrl))
                {
                    // The URL is the CDN prefix followed directly by the stored ImageUrl, with no
                    // separator inserted between them.
                    context.BeginDownloadingImage(viewHolder.ImageItem, LibraryConstants.IMAGECDNPATH + item.ImageUrl, context);
                }
                else
                {
                    viewHolder.ImageItem.SetImageDrawable(null);
                }
            }
            catch (Exception ex)
            {
                // A binding error is logged and passed to the handler. The row is still returned:
                // either the recycled view or the newly inflated one, as far as it got filled.
                Android.Util.Log.Debug("Error", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, context);
            }
            return row;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // The Java-side item is the position number, not the badge; use the indexer or
            // GetItemAtPosition to get the Badge.
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }


        /// <summary>
        /// This only swaps the list reference. Nothing here notifies the list view, so the caller
        /// has to trigger a redraw.
        /// </summary>
        public void SetListToAdapter(List<Badge> list)
        {
            ListOfThreads = list;
        }

        //remove item from adapter
        public void RemoveItem(int position)
        {
            try
            {
                if (ListOfThreads != null)
                {
                    // RemoveAt throws for a position outside 0..Count-1. That exception goes to
                    // the handler and the list is left unchanged.
                    ListOfThreads.RemoveAt(position);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, context);
            }
        }


        public Badge GetItemAtPosition(int position)
        {
            // Like the indexer, this throws ArgumentOutOfRangeException for a position outside
            // 0..Count-1.
            return ListOfThreads[position];
        }
    }
}
