/*
 * Shows a post's images in a swipeable pager. The image paths come in as a JSON array of strings,
 * are deserialized into a list and handed to the pager's adapter. The pager layout is inflated and
 * placed in the MyFrame container, and the Up arrow enabled here closes the screen through
 * OnOptionsItemSelected.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Project9Android.Adapters;
using Project9Android.Util;

namespace Project9Android.Activities
{
    /// <summary>
    /// Opened from a gallery post with the image paths as JSON in the "ProductDetails" extra.
    /// </summary>
    [Activity(Label = "GalleryActivity", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class GalleryActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Title = "Gallery";
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            try
            {
                // One page of the pager for each image of the post.
                var images = JsonConvert.DeserializeObject<List<string>>(Intent.GetStringExtra("ProductDetails") ?? "[]");
                // The layout is inflated with no parent and then added to MyFrame by hand, so its
                // views are found through the inflated view and not through the activity.
                var view = LayoutInflater.Inflate(Resource.Layout.gallery_pager, null, false);
                FindViewById<FrameLayout>(Resource.Id.MyFrame).AddView(view);
                view.FindViewById<ViewPager>(Resource.Id.galleryViewPager).Adapter = new GalleryViewPagerAdepater(this, images, null);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                // The Up arrow reports the platform Home id. Finish returns to whichever screen
                // opened the gallery, and any other item falls through to the base handling.
                if (item.ItemId == Android.Resource.Id.Home)
                {
                    Finish();
                    return true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
