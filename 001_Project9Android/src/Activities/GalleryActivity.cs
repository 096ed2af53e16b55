using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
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
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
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
