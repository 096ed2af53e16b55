/*
 * Shows a person's large profile image, with the person's name as the title.
 * ProfileImageFlipActivity places the fragment ImageViewFragmentActivity in its container. The
 * fragment reads "UserName" and "PersonId" from the host's intent, builds the image URL from the
 * id and hands it to BaseActivity.BeginDownloadingImage. Leaving by the up button or by back
 * finishes the activity with a fade transition.
 */
namespace Project9Android.Activities
{
    using System;

    using Android.App;
    using Android.Content.PM;
    using Android.OS;
    using Android.Util;
    using Android.Views;
    using Android.Widget;

    using Project9Android.Util;
    using Project9Android.Fragments;
    using PCLServiceLib;

    [Activity(Label = "ProfileImageFlipActivity", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class ProfileImageFlipActivity : BaseActivity
    {
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                var id = item.ItemId;

                // Home is the home/up button; the fade transition is applied after Finish so
                // that it runs on the way out.
                if (id == Android.Resource.Id.Home)
                {
                    Finish();
                    this.OverridePendingTransition(Resource.Animation.FadeOutLeft, Resource.Animation.FadeInRight);
                    return true;
                }

                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                this.Finish();
                // Back uses the same exit transition as the up button.
                this.OverridePendingTransition(Resource.Animation.FadeOutLeft, Resource.Animation.FadeInRight);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.SetFragmentToParentContainer(new ImageViewFragmentActivity());
        }


        public class ImageViewFragmentActivity : BaseFragment
        {
            public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                View view = null;
                try
                {
                    view = inflater.Inflate(Resource.Layout.profileimageView, container, false);
                }
                catch (Exception ex)
                {
                    // Errors here are only logged, and the fragment returns a null view.
                    Log.Error("error", ex.Message);
                }

                return view;
            }

            public override void OnActivityCreated(Bundle p0)
            {
                try
                {
                    base.OnActivityCreated(p0);

                    // The host must be a BaseActivity; otherwise the cast gives null and the next
                    // line throws into the catch below.
                    var appCompatActivity = base.Activity as BaseActivity;
                    appCompatActivity.Title = base.Activity.Intent.GetStringExtra("UserName");
                    appCompatActivity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                    // Sets the entering fade, the reverse of the pair used when leaving.
                    base.Activity.OverridePendingTransition(Resource.Animation.FadeInRight, Resource.Animation.FadeOutLeft);
                    // The image URL is IMAGECDNPATH + "Images/ProfileImages/" + personId +
                    // "_BigImage.jpg"; for example, id "42" gives
                    // ".../Images/ProfileImages/42_BigImage.jpg".
                    string personId = base.Activity.Intent.GetStringExtra("PersonId");

                    (this.Activity as BaseActivity).BeginDownloadingImage(
                        base.Activity.FindViewById<ImageView>(Resource.Id.imageView), LibraryConstants.IMAGECDNPATH + "Images/ProfileImages/" + personId + "_BigImage.jpg", this.Activity as BaseActivity);
                }
                catch (Exception ex)
                {
                    Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, base.Activity);
                }
            }
        }
    }
}
