/*
 * Binds chat media items to grid cells by content type: images load from a local file path, videos
 * show a thumbnail loaded through a video request handler, and audio shows a fixed placeholder. F6
 * holds the media's local path, and an F7 of "true" shows a selection overlay. GetView inflates a
 * cell once and caches its views in a ViewHolder on the cell's Tag. Later binds reuse the holder
 * and reset the overlay and play icon before applying the item's type.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;

using Project9Entities.Entities;
using Project9Android.Util;
using Project9Entities.OperationalEntities;
using Square.Picasso;
using Java.IO;
using Android.Util;
using Android.Media;
using Android.Content;
using Android.Webkit;

namespace Project9Android.Adapters
{
    /// <summary>
    /// Grid adapter for chat media. It uses one Picasso instance, built by the first adapter and
    /// shared by all later ones, with a video request handler added, so video thumbnails can be
    /// loaded through that handler's scheme.
    /// </summary>
    public class AllMediaGridViewAdapter : BaseAdapter<Chat2Person>
    {
        private BaseActivity activity;
        /// <summary>
        /// Each adapter creates its own handler, but the shared Picasso keeps the handler of the
        /// adapter that built it. This instance's handler is used here only for its scheme string
        /// when building video URIs.
        /// </summary>
        public Utility.VideoRequestHandler videoRequestHandler;
        public static Picasso picassoInstance;

        public AllMediaGridViewAdapter(BaseActivity context, List<Chat2Person> placesList)
        {
            activity = context;
            UserSelectedGroupsList = placesList;
            videoRequestHandler = new Utility.VideoRequestHandler(context.ApplicationContext);
            picassoInstance = picassoInstance ?? new Picasso.Builder(context.ApplicationContext).AddRequestHandler(videoRequestHandler).Build();
        }

        public List<Chat2Person> UserSelectedGroupsList { get; set; }

        public override int Count
        {
            get { return this.UserSelectedGroupsList.Count; }
        }

        public override Chat2Person this[int position]
        {
            get { return this.UserSelectedGroupsList[position]; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View listView = convertView;
            ViewHolder holder = null;

            Chat2Person media = this.UserSelectedGroupsList[position];

            try
            {
                // Any non-null recycled view is reused, and its Tag is assumed to hold a
                // ViewHolder from this adapter.
                if (listView == null)
                {
                    holder = new ViewHolder();
                    // With a null root, the layout parameters declared on the inflated cell's root
                    // are ignored, and the grid assigns default ones.
                    listView = activity.LayoutInflater.Inflate(Resource.Layout.all_media_grid_item, null);
                    holder.ImageMedia = listView.FindViewById(Resource.Id.imageviewItem) as ImageView;
                    holder.PlayVideoIcon = listView.FindViewById<ImageView>(Resource.Id.imgPlayVideoIcon);
                    holder.SelectedImageMedia = listView.FindViewById(Resource.Id.imgSelectedImageMedia) as ImageView;
                    listView.Tag = holder;
                }
                else
                {
                    holder = (ViewHolder)listView.Tag;
                }

                // Only the exact string "true" in F7 shows the overlay; null, empty or any other
                // text hides it.
                holder.SelectedImageMedia.Visibility = !string.IsNullOrEmpty(media.F7) && media.F7.Equals("true") ? ViewStates.Visible : ViewStates.Gone;
                // The icon is hidden first so a recycled cell that last showed a video does not
                // keep the play icon; only type 3 turns it back on.
                holder.PlayVideoIcon.Visibility = ViewStates.Gone;

                // Type 2 goes through the activity's image download and type 3 through the video
                // thumbnail path; both make the image view visible.
                if (media.ContentTypeId == 2 || media.ContentTypeId == 3)
                {
                    holder.ImageMedia.Visibility = ViewStates.Visible;
                    if (media.ContentTypeId == 2)
                    {
                        activity.BeginDownloadingImage(holder.ImageMedia, "file://" + media.F6, activity, false, "H", null);
                        holder.ImageMedia.SetScaleType(ImageView.ScaleType.CenterCrop);
                    }
                    else
                    {
                        // The URI is the handler's scheme, a colon and the local path in F6, so
                        // Picasso routes it to the video handler. A failed load shows the video
                        // placeholder, and the thumbnail is resized to 300x300, center-cropped and
                        // shown without a fade.
                        picassoInstance.Load(videoRequestHandler.SCHEME_VIDEO + ":" + media.F6)
                            .Error(Resource.Drawable.video_placeholder)
                            .Resize(300, 300)
                            .CenterCrop()
                            .NoFade()
                            .Into(holder.ImageMedia);
                        holder.ImageMedia.SetScaleType(ImageView.ScaleType.CenterCrop);
                    }
                    holder.PlayVideoIcon.Visibility = media.ContentTypeId == 3 ? ViewStates.Visible : ViewStates.Gone;
                }

                if (media.ContentTypeId == 5)
                {
                    // Cancelling first stops a thumbnail request still pending from an earlier
                    // bind of this recycled cell from landing over the audio placeholder.
                    picassoInstance.CancelRequest(holder.ImageMedia);
                    holder.ImageMedia.SetImageResource(Resource.Drawable.audio_placeholder);
                    holder.ImageMedia.SetScaleType(ImageView.ScaleType.CenterCrop);
                    holder.ImageMedia.Tag = "audio";
                }
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("Error in Alubum gallery", ex.Message);
            }
            return listView;
        }

        private void AddNewGallery_Click(object sender, EventArgs e, int position, View view)
        {
            try
            {
                activity.StartActivity(new Intent(activity, typeof(Project9Android.Activities.AllGallerAlbumActivity)));
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("SAMPLE CLIENT", ex.Message);
            }
        }

        /// <summary>
        /// Extends Java.Lang.Object so it can be stored in the cell's Tag.
        /// </summary>
        public class ViewHolder : Java.Lang.Object
        {
            public ImageView ImageMedia { get; set; }

            public ImageView SelectedImageMedia { get; set; }

            public VideoView VideoviewMedia { get; set; }

            public ImageView PlayVideoIcon { get; set; }
        }
    }
}
