/*
 * Shows a contact screen through one nested fragment. The fragment inflates the contactus layout.
 * Once the host activity exists, it sets the title and up button, stores a last known location in
 * static fields on BaseActivity and BaseFragment, and attaches click handlers. Tapping the
 * location row opens a maps URL that starts at that stored location. The call icon and phone image
 * open the dialer, the mail image opens a send intent, and the web and social images open view
 * intents chosen by each image's tag. Every handler passes exceptions to ExceptionHandler.Instance
 * instead of letting them escape.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.Net;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Project9Android.Fragments;
using static System.Net.WebRequestMethods;
using Project9Android.Util;
using Android.Graphics;
using Uri = Android.Net.Uri;

namespace Project9Android.Activities
{
    [Activity(Label = "ContactUsActivity", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class ContactUsActivity : BaseActivity
    {
        /// <summary>
        /// The action bar's home (up) item closes this screen and returns true to mark it handled;
        /// other items go to the base class. If anything throws, the exception is reported and the
        /// base result is returned instead.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                int itemId = item.ItemId;
                if (Android.Resource.Id.Home == itemId)
                {
                    Finish();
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
        /// <summary>
        /// Runs the base back handling and then calls Finish explicitly; a failure in either is
        /// reported, not rethrown.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                Finish();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The whole screen is the nested fragment below, placed through the base class helper.
            SetFragmentToParentContainer(new ContactActivity());
        }

        #region ContactFragment

        /// <summary>
        /// The fragment that holds the contact content. OnActivityCreated casts Activity to
        /// BaseActivity and uses its action bar, so the host must be a BaseActivity.
        /// </summary>
        public class ContactActivity : BaseFragment
        {
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                // If inflation throws, the error is logged and reported and null is returned, so
                // the fragment gets no view.
                View view = null;
                try
                {
                    view = inflater.Inflate(Resource.Layout.contactus, container, false);
                }
                catch (Exception ex)
                {
                    Log.Error("error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
                return view;
            }

            /// <summary>
            /// Runs after the host activity exists, which the lookups below need: every control is
            /// found through Activity.FindViewById, not through the fragment's own view.
            /// </summary>
            public override void OnActivityCreated(Bundle p0)
            {
                try
                {
                    base.OnActivityCreated(p0);

                    BaseActivity objBaseActivity = this.Activity as BaseActivity;
                    objBaseActivity.Title = "Contact US";
                    objBaseActivity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                    // The location is read once here and copied into the static fields of both
                    // base classes. The map click handler later reads BaseFragment.CurrentLoc, so
                    // it sees this value unless other code replaces it.
                    Location location = Project9Android.Util.Utility.GetLastBestLocation(this.Activity);
                    BaseActivity.CurrentLoc = location;
                    BaseFragment.CurrentLoc = location;
                    BaseFragment.CurrentActivity = base.Activity;

                    Activity.FindViewById<LinearLayout>(Resource.Id.lnLocation).Click += (sender, e) =>
                    {
                        try
                        {
                            // Without a location there is no start point for the directions URL,
                            // so the user gets a toast and nothing is launched.
                            if (BaseFragment.CurrentLoc == null)
                            {
                                Toast.MakeText(base.Activity, "Couldn't retrieve GPS locaton. Trouble in acquiring the location from GPS service..!", ToastLength.Long).Show();
                                return;
                            }

                            // The start point is the stored latitude and longitude. The
                            // destination is fixed in the string.
                            Intent Navigate = new Intent(Intent.ActionView, Uri.Parse("http://maps.google.com/maps?saddr=" + BaseFragment.CurrentLoc.Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + BaseFragment.CurrentLoc.Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "" + "&daddr=16.000000,81.000000"));
                            // The coordinates were formatted with the invariant culture, so a
                            // latitude of 12.5 appears as 12.5 and not 12,5 under a locale that
                            // uses a comma for decimals.
                            base.Activity.StartActivity(Navigate);
                        }
                        catch (Exception ex)
                        {
                            Log.Error("SAMPLEORG", ex.Message);
                            ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        }
                    };

                    // The call icon is made visible, given the phone image and tinted before its
                    // click handler is attached. ActionDial only opens the dialer with the number
                    // filled in; it does not place the call.
                    Activity.FindViewById<ImageView>(Resource.Id.imgCall).Visibility = ViewStates.Visible;
                    Activity.FindViewById<ImageView>(Resource.Id.imgCall).SetImageResource(Resource.Drawable.phone_icon);
                    Activity.FindViewById<ImageView>(Resource.Id.imgCall).SetColorFilter(Color.ParseColor("#D9195A"));
                    Activity.FindViewById<ImageView>(Resource.Id.imgCall).Click += (sender, e) =>
                    {
                        try
                        {
                            Intent intent = new Intent(Intent.ActionDial);
                            intent.SetData(Uri.Parse("tel:+910000000000"));
                            base.Activity.StartActivity(intent);
                        }
                        catch (Exception ex)
                        {
                            ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        }
                    };

                    // The three social images share one handler that decides by each image's tag.
                    // The layout tags must therefore match the upper-case cases in
                    // ContactItem_Click after ToUpper.
                    Activity.FindViewById<ImageView>(Resource.Id.imgFacebook).Click += ContactItem_Click;
                    Activity.FindViewById<ImageView>(Resource.Id.imgTwitter).Click += ContactItem_Click;
                    Activity.FindViewById<ImageView>(Resource.Id.imgYouTube).Click += ContactItem_Click;

                    // The phone, mail and web images likewise share Contact_Click, so their tags
                    // must upper-case to CALL, MAIL or WEB.
                    Activity.FindViewById<ImageView>(Resource.Id.img_phone).Click += Contact_Click;
                    Activity.FindViewById<ImageView>(Resource.Id.img_mail).Click += Contact_Click;
                    Activity.FindViewById<ImageView>(Resource.Id.img_web).Click += Contact_Click;

                    // Applies the light typeface to six labels of the layout.
                    Utility.SetTypeFacePoppinsLight(this.Activity, Activity.FindViewById<TextView>(Resource.Id.lblPhone), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(this.Activity, Activity.FindViewById<TextView>(Resource.Id.lblMail), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(this.Activity, Activity.FindViewById<TextView>(Resource.Id.lblWeb), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(this.Activity, Activity.FindViewById<TextView>(Resource.Id.lblAddress), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(this.Activity, Activity.FindViewById<TextView>(Resource.Id.lblfacebook), TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(this.Activity, Activity.FindViewById<TextView>(Resource.Id.lbltwitter), TypefaceStyle.Normal);
                }
                catch (Exception ex)
                {
                    Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, base.Activity);
                }
            }

            /// <summary>
            /// Chooses an action from the tapped image's tag, upper-cased so "call", "Call" and
            /// "CALL" all match. A tag other than CALL, MAIL or WEB does nothing. A null tag throws
            /// at ToString, and the catch reports it.
            /// </summary>
            private void Contact_Click(object sender, EventArgs e)
            {
                try
                {
                    var tag = ((ImageView)sender).Tag.ToString().ToUpper();
                    switch (tag)
                    {
                        case "CALL":
                            Intent intent = new Intent(Intent.ActionDial);
                            intent.SetData(Uri.Parse("tel:+910000000000"));
                            base.Activity.StartActivity(intent);
                            break;
                        case "MAIL":
                            // The send intent carries only the recipient address; no subject or
                            // body is set.
                            Intent email = new Intent(Intent.ActionSend);
                            email.PutExtra(Intent.ExtraEmail, new string[] { "contact@sampleorg.example" });
                            email.SetType("plain/text");
                            base.Activity.StartActivity(email);
                            break;
                        case "WEB":
                            // Unlike the other branches, this one starts the activity through the
                            // fragment's own StartActivity and not through base.Activity.
                            StartActivity(new Intent(Intent.ActionView, Uri.Parse("http://www.sampleorg.example/")));
                            break;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            /// <summary>
            /// Uses the same tag-driven dispatch for the social images. The Facebook and Twitter
            /// tags open their pages with a view intent.
            /// </summary>
            private void ContactItem_Click(object sender, EventArgs e)
            {
                try
                {
                    var tag = ((ImageView)sender).Tag.ToString().ToUpper();
                    switch (tag)
                    {
                        case "FACEBOOK":
                            base.StartActivity(new Intent(Intent.ActionView, Uri.Parse("https://www.facebook.com/SampleOrg/")));
                            break;
                        case "TWITTER":
                            base.StartActivity(new Intent(Intent.ActionView, Uri.Parse("https://twitter.com/SampleOrgOfficial")));
                            break;
                        case "YOUTUBE":
                            break;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }
        }

        #endregion
    }
}
