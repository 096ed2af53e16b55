/*
 * Fills a grid with CustomGalleryModel items, showing for each a picture from its gallery URI or,
 * for video items, a thumbnail made from the video file, plus a selection overlay. GetView reuses
 * a recycled cell through its ViewHolder Tag and rebinds the image and overlay from the item on
 * every call.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Media;
using Android.Provider;
using Android.Util;
using Android.Views;
using Android.Widget;
using Project9Android.Models;
using Uri = Android.Net.Uri;

namespace Project9Android.Adapters
{
    public class GalleryAlbumGridViewAdapter : BaseAdapter<CustomGalleryModel>
    {
        Activity activity;


        public GalleryAlbumGridViewAdapter(Activity context, List<CustomGalleryModel> placesList)
        {
            activity = context;
            this.UserSelectedGroupsList = placesList;
        }

        public List<CustomGalleryModel> UserSelectedGroupsList { get; set; }

        public override int Count
        {
            get
            {
                return this.UserSelectedGroupsList.Count;
            }
        }

        public override CustomGalleryModel this[int position]
        {
            get
            {
                return this.UserSelectedGroupsList[position];
            }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            ViewHolder holder = null;
            // Read outside the try, so an out-of-range position throws to the caller instead of
            // being logged.
            var item = UserSelectedGroupsList[position];

            try
            {
                // A recycled view is reused only when it is a LinearLayout; any other view gets a
                // freshly inflated cell.
                if (convertView == null || !(convertView is LinearLayout))
                {
                    holder = new ViewHolder();
                    view = activity.LayoutInflater.Inflate(Resource.Layout.gallerylayout, parent, false);
                    holder.ImageViewItem = view.FindViewById<ImageView>(Resource.Id.BlogImage);
                    holder.SelectedItemIndication = view.FindViewById<LinearLayout>(Resource.Id.SelectedItemIndication);
                    view.Tag = holder;
                }
                else
                {
                    holder = (ViewHolder)view.Tag;
                }

                // Any non-empty SelectedItem marks the cell as selected and shows the overlay;
                // null or empty hides it.
                holder.SelectedItemIndication.Visibility = !string.IsNullOrEmpty(item.SelectedItem) ? ViewStates.Visible : ViewStates.Gone;
                holder.ImageViewItem.Tag = position;
                if (!string.IsNullOrEmpty(item.VideoUrl))
                {

                    // The thumbnail is decoded from the local video path in MicroKind size on each
                    // bind, on the calling thread.
                    Bitmap thumb = ThumbnailUtils.CreateVideoThumbnail(item.VideoUrl, ThumbnailKind.MicroKind);
                    holder.ImageViewItem.SetImageBitmap(thumb);
                }
                else
                {
                    holder.ImageViewItem.SetImageURI(Uri.Parse(item.GalleryUrl));

                }

            }
            catch (Exception ex)
            {
                // Failures are only logged; the view is returned as far as it was bound.
                Log.Error("Error in Alubum gallery", ex.Message);
            }

            return view;
        }

        public class ViewHolder : Java.Lang.Object
        {
            public ImageView ImageViewItem { get; set; }
            public LinearLayout SelectedItemIndication { get; set; }
        }
    }
}
