/*
 * Shows one member's stored profile and lets the user dial, email, send an SMS to, or save that
 * member as a contact. OnCreate reads a PersonId extra, loads the member from the local SQLite
 * store into the persondetails field and fills the views. The click handlers then build Android
 * intents from that field. When an id is given but no member matches it, a toast is shown and the
 * activity finishes. Each handler sends its exceptions to the shared ExceptionHandler instead of
 * letting them escape.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using PCLServiceLib;
using Project9Android.Fragments;
using Project9Android.Util;
using Android.Graphics;
using Project9Entities.OperationalEntities;
using Project9Android.LocalDB;

namespace Project9Android.Activities
{
    [Activity(Label = "MemberDetailsActivity", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class MemberDetailsActivity : BaseActivity
    {
        /// <summary>
        /// Loaded in OnCreate and read by the call, message, chat and save-contact handlers, so
        /// those handlers depend on OnCreate having found a member.
        /// </summary>
        PeopleClientModel persondetails;
        /// <summary>
        /// The Up button arrives here as Home and closes the screen. If handling throws, the error
        /// is reported and the base implementation decides the result.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                // Handle presses on the action bar items
                switch (item.ItemId)
                {
                    case Android.Resource.Id.Home:
                        Finish();
                        return true;

                    default:
                        return base.OnOptionsItemSelected(item);
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleException(e, this);
            }
            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            try
            {
                // Runs the base back handling and then calls Finish explicitly.
                base.OnBackPressed();
                this.Finish();
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.MemberDetails);

                Title = string.Empty;
                // Turns on the Up arrow, whose presses reach OnOptionsItemSelected as Home.
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);

                FindViewById<ImageView>(Resource.Id.imageViewBack).Click += (s, ev) =>
                {
                    this.Finish();
                };

                FindViewById<ImageView>(Resource.Id.imageViewBack).SetColorFilter(Color.ParseColor("#D9195A"));
                FindViewById<ImageView>(Resource.Id.imageViewCall).SetColorFilter(Color.ParseColor("#ffffff"));
                FindViewById<ImageView>(Resource.Id.imageViewChat).SetColorFilter(Color.ParseColor("#ffffff"));

                string PersonId = Intent.GetStringExtra("PersonId");
                if (!string.IsNullOrEmpty(PersonId))
                {
                    // new Guid throws on a string that is not a GUID. That exception is caught
                    // below, and the screen stays open with nothing filled in.
                    this.persondetails = SQLiteDB.Instance.GetMemberDataById(new Guid(PersonId));
                    if (this.persondetails == null)
                    {
                        Toast.MakeText(this, "Unable to Find the result", ToastLength.Long).Show();
                        // The return skips the rest of the setup once Finish has been requested.
                        Finish();
                        return;
                    }

                    PopulatePersonDetails(this.persondetails);
                }

                // All four contact buttons share one handler, which tells them apart by each
                // view's Tag.
                FindViewById<ImageView>(Resource.Id.button1).Click += Contact_Click;
                FindViewById<ImageView>(Resource.Id.button2).Click += Contact_Click;
                FindViewById<ImageView>(Resource.Id.button3).Click += Contact_Click;
                FindViewById<ImageView>(Resource.Id.button4).Click += Contact_Click;
                FindViewById<ImageView>(Resource.Id.imageViewSaveToContact).Click += AddtoContact_Click;

                Utility.SetTypeFacePoppinsLight(this, FindViewById<TextView>(Resource.Id.textViewRewardPointsValue), TypefaceStyle.Normal);
                Utility.SetTypeFacePoppinsLight(this, FindViewById<TextView>(Resource.Id.textViewPersonName), TypefaceStyle.Normal);
                Utility.SetTypeFacePoppinsLight(this, FindViewById<TextView>(Resource.Id.textViewProfession), TypefaceStyle.Normal);
                Utility.SetTypeFacePoppinsLight(this, FindViewById<TextView>(Resource.Id.textViewAddress), TypefaceStyle.Normal);
                Utility.SetTypeFacePoppinsLight(this, FindViewById<TextView>(Resource.Id.textViewCall), TypefaceStyle.Normal);
                Utility.SetTypeFacePoppinsLight(this, FindViewById<TextView>(Resource.Id.textViewMessage), TypefaceStyle.Normal);
                Utility.SetTypeFacePoppinsLight(this, FindViewById<TextView>(Resource.Id.textViewChat), TypefaceStyle.Normal);
                Utility.SetTypeFacePoppinsLight(this, FindViewById<TextView>(Resource.Id.textViewSMS), TypefaceStyle.Normal);
            }
            catch (Exception e)
            {
                Log.Error("ERROR::", e.Message);
                ExceptionHandler.Instance.HandleException(e, this);
            }
        }

        void AddtoContact_Click(object sender, EventArgs e)
        {
            try
            {
                AddtoMyContact();
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        void Contact_Click(object sender, EventArgs e)
        {
            try
            {
                // The tag is uppercased before matching, so "call", "Call" and "CALL" all select
                // the CALL case. A view with no Tag throws here and ends in the catch.
                string tag = ((ImageView)sender).Tag.ToString().ToUpper();
                switch (tag)
                {
                    case "CALL":

                        // ActionDial opens the dialer with the number filled in but does not place
                        // the call. With no mobile number, the dialer opens empty.
                        Intent callIntent = new Intent(Intent.ActionDial);
                        if (!string.IsNullOrEmpty(persondetails.MobileNumber))
                        {
                            callIntent.SetData(Android.Net.Uri.Parse("tel:" + persondetails.MobileNumber));
                        }
                        StartActivity(callIntent);

                        break;
                    case "MESSAGE":

                        string message = "Hello " + persondetails.Name;

                        // Hands a greeting, addressed to the member's email, to whichever app
                        // handles ACTION_SEND for this type.
                        Intent sendIntent = new Intent(Intent.ActionSend);
                        sendIntent.PutExtra(Intent.ExtraEmail, new[] { persondetails.Email });
                        sendIntent.SetType("plain/text");
                        sendIntent.PutExtra(Intent.ExtraText, message);
                        StartActivity(sendIntent);
                        break;
                    case "CHAT":

                        // A member without the app gets only a toast, and the handler returns.
                        if (!persondetails.IsAppInstalled)
                        {
                            Toast.MakeText(this, persondetails.Name + " is not installed the app. Please ask him to install the app.", ToastLength.Long).Show();
                            return;
                        }

                        break;
                    case "SMS":

                        Intent myIntent = new Intent(Intent.ActionView);
                        myIntent.SetType("vnd.android-dir/mms-sms");
                        myIntent.PutExtra("sms_body", "The SMS text");
                        StartActivity(myIntent);

                        break;

                    default:

                        break;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        /// <summary>
        /// Fills the name, reward points, profession and address from the member, then requests the
        /// large profile image. The profession is F9 converted to camel case, or blank when F9 is
        /// empty. The address includes only the parts that are set: City "A", an empty State and
        /// Country "C" give "A, C". With neither city nor state, only the country is shown.
        /// </summary>
        private void PopulatePersonDetails(PeopleClientModel persondetails)
        {
            try
            {
                FindViewById<TextView>(Resource.Id.textViewPersonName).Text = "Shri. " + persondetails.Name;
                FindViewById<TextView>(Resource.Id.textViewRewardPointsValue).Text = (persondetails.TotalRewardPoints).ToString();
                FindViewById<TextView>(Resource.Id.textViewProfession).Text = (!string.IsNullOrEmpty(persondetails.F9)) ? Utility.ToCamelCase(persondetails.F9) : string.Empty;
                FindViewById<TextView>(Resource.Id.textViewAddress).Text = ((!string.IsNullOrEmpty(persondetails.City) ? persondetails.City + ", " : string.Empty) +
                (!string.IsNullOrEmpty(persondetails.State) ? persondetails.State + ", " : string.Empty) + persondetails.Country);
                ImageView ProfileImage = FindViewById<ImageView>(Resource.Id.imageViewProfile);

                // The image path is built from the CDN root, a fixed folder and the member Id, so
                // each member maps to one file named after its Id with a _BigImage.jpg suffix.
                BeginDownloadingImage(ProfileImage, LibraryConstants.IMAGECDNPATH + "Images/ProfileImages/" + persondetails.Id + "_BigImage.jpg", this, false, "H", null);
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleException(e, this);
            }
        }

        /// <summary>
        /// Opens the system's show-or-create-contact screen keyed by the member's phone number,
        /// with the name and email supplied as values for the new entry.
        /// </summary>
        private void AddtoMyContact()
        {
            try
            {
                // allows user to add contact to default contacts
                Intent intent = new Intent(Android.Provider.ContactsContract.Intents.ActionShowOrCreateContact);

                // Set the DATA to be the contact's telephone number
                intent.SetData(Android.Net.Uri.Parse("tel:" + persondetails.MobileNumber));
                intent.PutExtra(Android.Provider.ContactsContract.Intents.ExtraForceCreate, true);
                intent.PutExtra(Android.Provider.ContactsContract.Intents.Insert.Name, persondetails.Name);
                intent.PutExtra(Android.Provider.ContactsContract.Intents.Insert.Email, persondetails.Email);

                StartActivity(intent);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }
    }
}
