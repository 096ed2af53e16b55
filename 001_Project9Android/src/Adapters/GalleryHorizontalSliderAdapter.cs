/*
 * Pages through CustomGalleryModel pictures in a ViewPager, one image per page loaded from the
 * item's GalleryUrl. InstantiateItem inflates a new page, adds it to the container and returns the
 * view itself as the page key, IsViewFromObject matches by that identity, and DestroyItem removes
 * the same view.
 */
namespace Project9Android.Adapters
{
    using System.Collections.Generic;

    using Android.App;
    using Android.Content;
    using Android.Graphics;
    using Android.Support.V4.View;
    using Android.Util;
    using Android.Views;
    using Android.Widget;

    using Project9Android.Models;

    using Square.Picasso;

    using PCLServiceLib;

    using Project9Entities.OperationalEntities;

    public class GalleryHorizontalSliderAdapter : PagerAdapter
    {
        private Activity activity;
     
        public GalleryHorizontalSliderAdapter(Activity act, List<CustomGalleryModel> productsList)
        {
            this.SimilerProductsList = productsList;
            this.activity = act;
        }

        public List<CustomGalleryModel> SimilerProductsList { get; set; }

        public override int Count
        {
            get
            {
                return this.SimilerProductsList.Count;
            }
        }

        public override int GetItemPosition(Java.Lang.Object @object)
        {
            // -2 is POSITION_NONE, so every page is rebuilt after NotifyDataSetChanged; this keeps
            // pages in step when the list is replaced.
            return -2;
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            View view = null;
            try
            {
                var item = this.SimilerProductsList[position];
             
                var holder = new SimilerProductViewHolder();
                if (view == null)
                {
                    LayoutInflater layoutInflater = (LayoutInflater)container.Context.GetSystemService(Context.LayoutInflaterService);
                    // Inflated without a parent, so the layout's own size attributes are not
                    // applied; the size is set when the view is added below.
                    view = layoutInflater.Inflate(Resource.Layout.ProductLayout, null);
                    view.Tag = position;
                    holder.ProductImage = view.FindViewById(Resource.Id.BlogImage) as ImageView;
                   

                    view.Tag = holder;
                }
                else
                {
                    holder = (SimilerProductViewHolder)view.Tag;
                }

                holder.ProductImage.SetImageURI(Android.Net.Uri.Parse(item.GalleryUrl));
                // Adds the page with width MATCH_PARENT (-1) and height WRAP_CONTENT (-2).
                container.AddView(view, -1, -2);

              
                return view;
            }
            catch (System.Exception ex)
            {
                // On failure the error is logged and the view, possibly null or not yet added, is
                // returned.
                Log.Error("FENLAREN BELSATOR", ex.Message);
            }

            return view;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            try
            {
                // Removes the page view returned by InstantiateItem; any error is ignored.
                container.RemoveView((View)@object);
            }
            catch (System.Exception)
            {
            }
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object)
        {
            try
            {
                return view == @object;
            }
            catch
            {
            }

            return false;
        }

        private class SimilerProductViewHolder : Java.Lang.Object
        {
            public ImageView ProductImage { get; set; }
        }
    }
}
