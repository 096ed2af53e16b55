/*
 * Binds a list of gallery models to grid cells, each cell showing either a drawable resource or an
 * image loaded from a URI, with a background that marks selected items. The adapter keeps the list
 * it is given and reads it on every bind, so a caller that changes UserSelectedGroupsList must
 * call NotifyDataSetChanged for the grid to refresh. GetView inflates a cell once, caches the
 * cell's child views in a ViewHolder stored on the cell's Tag, and rebinds that holder when the
 * cell is reused.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Project9Android.Activities;
using Project9Android.Fragments;
using Project9Android.Models;

namespace Project9Android.Adapters
{
    public class AlbumGridViewAdapter : BaseAdapter<CustomGalleryModel>
    {
        private readonly Activity activity;
        public List<CustomGalleryModel> UserSelectedGroupsList { get; set; }
        public override int Count
        {
            get { return this.UserSelectedGroupsList.Count; }
        }
        public override CustomGalleryModel this[int position]
        {
            get { return this.UserSelectedGroupsList[position]; }
        }

        AddGalleryActivity.GalleryFragment galleryFragment;
        public AlbumGridViewAdapter(Activity context, List<CustomGalleryModel> placesList, AddGalleryActivity.GalleryFragment galleryFragment)
        {
            activity = context;
            UserSelectedGroupsList = placesList;
            this.galleryFragment = galleryFragment;
        }

        public override long GetItemId(int position)
        {
            // The id is the position itself, so an item's id changes when items before it are
            // inserted or removed.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View listView = convertView;
            ViewHolder holder = null;

            CustomGalleryModel gallery = this.UserSelectedGroupsList[position];

            try
            {
                // A recycled view is reused only when it is a LinearLayout. A null or any other
                // view is replaced by a fresh inflation, which keeps the cast of its Tag to
                // ViewHolder valid.
                if (convertView == null || !(convertView is LinearLayout))
                {
                    holder = new ViewHolder();
                    // Passing parent with attachToRoot false gives the cell the grid's layout
                    // parameters without adding it to the grid, since the grid adds the cell
                    // itself.
                    listView = activity.LayoutInflater.Inflate(Resource.Layout.All_Gallery_Grid_Item, parent, false);
                    holder.ImageViewItem = listView.FindViewById<ImageView>(Resource.Id.imageviewItem);
                    holder.SelectedItemIndication = listView.FindViewById<LinearLayout>(Resource.Id.llSelectedItemIndication);
                    holder.AddNewItemIndication = listView.FindViewById<LinearLayout>(Resource.Id.llAddNewItemIndication);
                    holder.AddNewItem = listView.FindViewById<LinearLayout>(Resource.Id.llAddNew);
                    listView.Tag = holder;

                }
                else
                {
                    holder = (ViewHolder)listView.Tag;
                }

                // This is refreshed on each bind because a recycled cell moves between positions.
                holder.ImageViewItem.Tag = position;

                // A nonzero AddImage takes precedence over a URL: an item with AddImage set and a
                // GalleryUrl still shows the drawable, while an item with AddImage 0 and a
                // non-empty GalleryUrl loads the URI.
                if (string.IsNullOrEmpty(gallery.GalleryUrl) || gallery.AddImage != 0)
                {
                    holder.AddNewItemIndication.Visibility = ViewStates.Gone;
                    holder.SelectedItemIndication.Visibility = ViewStates.Visible;
                    holder.ImageViewItem.SetImageResource(gallery.AddImage);
                }
                else
                {
                    holder.AddNewItemIndication.Visibility = ViewStates.Gone;
                    holder.SelectedItemIndication.Visibility = ViewStates.Visible;
                    holder.ImageViewItem.SetImageURI(Android.Net.Uri.Parse(gallery.GalleryUrl));
                }

                // Any non-empty SelectedItem counts as selected. The else branch resets the
                // background to white so a recycled cell does not keep a previous row's selection.
                if (!string.IsNullOrEmpty(gallery.SelectedItem))
                {
                    holder.SelectedItemIndication.SetBackgroundResource(Resource.Drawable.select);
                }
                else
                {
                    holder.SelectedItemIndication.SetBackgroundColor(Color.White);
                }
            }

            catch (Exception ex)
            {
                // Only the exception message is logged. The method still returns the view, which
                // may be unbound or only partly bound.
                Android.Util.Log.Error("Error in Alubum gallery", ex.Message);

            }
            return listView;

        }

        private void AddNewGallery_Click(object sender, EventArgs e, int position, View view)
        {

            try
            {


                activity.StartActivity(new Intent(activity, typeof(AllGallerAlbumActivity)));
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("SAMPLE CLIENT", ex.Message);

            }
        }

        /// <summary>
        /// Extends Java.Lang.Object so it can be stored in a View's Tag, which holds Java objects.
        /// </summary>
        public class ViewHolder : Java.Lang.Object
        {
            public ImageView ImageViewItem { get; set; }
            public LinearLayout SelectedItemIndication { get; set; }

            public LinearLayout AddNewItemIndication { get; set; }

            public LinearLayout AddNewItem { get; set; }

        }

    }
}
