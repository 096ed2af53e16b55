/*
 * Shows one person's profile inside the fragment ProfilesActivity, which ProfileActivity places in
 * its parent container. The fragment gets its data in one of two ways. If the intent carries a
 * JSON ISCUser under "PersonDetails", it fills the views at once. If only "PersonId" is given, it
 * sends a socket request and waits for GetPersonIdFromServerResponse, or for
 * GetPersonIdErrorOrCloseResponse when the connection errors or closes. Both handlers detach
 * themselves from the static socket events before doing anything else, so a later event does not
 * call back into this fragment. Results are written to userDetails, and view updates are posted to
 * the UI thread.
 */
namespace Project9Android.Activities
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    using Android.App;
    using Android.Content;
    using Android.Content.PM;
    using Android.Graphics;
    using Android.Media;
    using Android.OS;
    using Android.Util;
    using Android.Views;
    using Android.Widget;

    using Newtonsoft.Json;

    using Project9Android.Adapters;
    using Project9Android.Fragments;
    using Project9Android.LocalDB;
    using Project9Android.Util;
    using Project9Entities.Entities;
    using Project9Entities.Exceptions;
    using PCLServiceLib;

    [Activity(Label = "ProfileActivity", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class ProfileActivity : BaseActivity
    {
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                var id = item.ItemId;

                // Home is the framework id of the home/up button; it closes the profile
                // screen.
                if (id == Android.Resource.Id.Home)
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
            // Reached only after an exception was handled, so the menu item still gets the default
            // handling.
            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                // Finish runs after the base back handling, so the activity closes even if the
                // base call did not close it.
                this.Finish();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // All profile content comes from the nested fragment, not from a layout set on the
            // activity.
            this.SetFragmentToParentContainer(new ProfilesActivity());
        }


        /// <summary>
        /// Profile fragment. It needs its host to be a BaseActivity, because it casts base.Activity
        /// to that type to set the title, the action bar and the image download.
        /// </summary>
        public class ProfilesActivity : BaseFragment
        {
            /// <summary>
            /// Person being shown; null until it is set from the intent JSON or from a server
            /// response. PopulateUserDetails does nothing while it is null.
            /// </summary>
            private ISCUser userDetails = null;
            /// <summary>
            /// First PeopleCategory from the stored TRADESLIST whose Id is in the person's
            /// PeopleCategoryIds; it is set only on the server-response path.
            /// </summary>
            private PeopleCategory categoryList = null;
            public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                View view = null;
                try
                {
                    // attachToRoot is false because the fragment manager adds the returned view to
                    // the container itself.
                    view = inflater.Inflate(Resource.Layout.profileview, container, false);
                }
                catch (Exception ex)
                {
                    Log.Error("error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, base.Activity);
                }

                return view;
            }

            public override void OnActivityCreated(Bundle p0)
            {
                try
                {
                    base.OnActivityCreated(p0);

                    // The cast gives null for a host that is not a BaseActivity, and the next line
                    // would then throw into the catch below.
                    var appCompatActivity = base.Activity as BaseActivity;
                    appCompatActivity.Title = "Profile";
                    appCompatActivity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                    CurrentActivity = base.Activity;
                    // Tints the Profile, send and menu icons of the host layout white.
                    base.Activity.FindViewById<ImageView>(Resource.Id.Profile)
                        .SetColorFilter(Color.ParseColor("#ffffff"));
                    base.Activity.FindViewById<ImageView>(Resource.Id.send)
                        .SetColorFilter(Color.ParseColor("#ffffff"));
                    base.Activity.FindViewById<ImageView>(Resource.Id.menu).SetColorFilter(Color.ParseColor("#ffffff"));
                    // The id is wrapped in a single-element array, but only the plain string is
                    // sent in the request below.
                    string personid = base.Activity.Intent.GetStringExtra("PersonId");
                    string[] personIdArray = { personid };
                    string userDetailsJson = base.Activity.Intent.GetStringExtra("PersonDetails");

                    /* register Event for get person */
                    VALSAVANSocketManager.OnGetPersonByIdResponse -=new VALSAVANSocketManager.GetPersonByIdDataCallBack(GetPersonIdFromServerResponse);
                    // Removing before adding keeps exactly one subscription even if
                    // OnActivityCreated runs again. Delegates built from the same method and
                    // target compare equal, so the removal matches.
                    VALSAVANSocketManager.OnGetPersonByIdResponse +=new VALSAVANSocketManager.GetPersonByIdDataCallBack(GetPersonIdFromServerResponse);

                    // Full details came with the intent, so no server call is made, and the
                    // subscription just added is removed again before the views are filled.
                    if (!string.IsNullOrEmpty(userDetailsJson))
                    {
                        this.userDetails = JsonConvert.DeserializeObject<ISCUser>(userDetailsJson);
                        VALSAVANSocketManager.OnGetPersonByIdResponse -= new VALSAVANSocketManager.GetPersonByIdDataCallBack(GetPersonIdFromServerResponse);
                        this.PopulateUserDetails();
                    }
                    else if (this.userDetails == null && !string.IsNullOrEmpty(personid))
                    {
                        // The queued work posts straight back to the UI thread. There it shows the
                        // toast, starts the request and subscribes to the connection's error/close
                        // event.
                        ThreadPool.QueueUserWorkItem(t =>
                        {
                            try
                            {
                                base.Activity.RunOnUiThread(() =>
                                {
                                    Toast.MakeText(this.Activity, "sending call to server and getting the person data...", ToastLength.Long).Show();
                                    // The reply arrives through OnGetPersonByIdResponse, which was
                                    // subscribed above.
                                    Utility.MainConnection.GetPersonByIdAsync(personid);
                                    Utility.MainConnection.OnErrorOrCloseResponse -= this.GetPersonIdErrorOrCloseResponse;
                                    // Removing first keeps one subscription even if this code runs
                                    // more than once.
                                    Utility.MainConnection.OnErrorOrCloseResponse += this.GetPersonIdErrorOrCloseResponse;
                                });
                            }
                            catch (BadRequestException ex)
                            {
                                // A bad-request failure dismisses the progress dialog, shows a
                                // parameter hint and reports the exception on the UI thread.
                                base.Activity.RunOnUiThread(() =>
                                {
                                    Utility.DismissProgressDialogWithOutHeader();
                                    Toast.MakeText(
                                        this.Activity,
                                        "Bad/Invalid request to server, please check all the parameters.",
                                        ToastLength.Long)
                                        .Show();
                                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                                });
                            }
                            catch (ForbiddenException ex)
                            {
                                base.Activity.RunOnUiThread(() =>
                                {
                                    Utility.DismissProgressDialogWithOutHeader();
                                    Utility.ShowForbiddenException(this.Activity);
                                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                                });
                            }
                            catch (TokenException ex)
                            {
                                base.Activity.RunOnUiThread(() =>
                                {
                                    Utility.DismissProgressDialogWithOutHeader();
                                    Utility.ShowInvalidTokenException(this.Activity);
                                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                                });
                            }
                            catch (Exception ex)
                            {
                                // The general case shows the global error message; unlike the
                                // typed cases above, it does not dismiss the progress dialog.
                                base.Activity.RunOnUiThread(() =>
                                {
                                    Utility.ShowGlobalException(this.Activity);
                                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                                });
                            }
                        });
                    }

                    // Sets the Poppins Light typeface on the labels and value fields. This runs
                    // whichever way the data arrives, and even before a server reply comes back.
                    Utility.SetTypeFacePoppinsLight(
                    base.Activity,
                    base.Activity.FindViewById<TextView>(Resource.Id.designation),
                    TypefaceStyle.Normal);

                    Utility.SetTypeFacePoppinsLight(
                    base.Activity,
                    base.Activity.FindViewById<TextView>(Resource.Id.institutionname),
                    TypefaceStyle.Normal);

                    Utility.SetTypeFacePoppinsLight(
                    base.Activity,
                    base.Activity.FindViewById<TextView>(Resource.Id.Designation_title),
                    TypefaceStyle.Normal);

                    Utility.SetTypeFacePoppinsLight(
                    base.Activity,
                    base.Activity.FindViewById<TextView>(Resource.Id.username),
                    TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(
                    base.Activity,
                    base.Activity.FindViewById<EditText>(Resource.Id.username_value),
                    TypefaceStyle.Normal);

                    Utility.SetTypeFacePoppinsLight(
                    base.Activity,
                    base.Activity.FindViewById<TextView>(Resource.Id.detail),
                    TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(
                    base.Activity,
                    base.Activity.FindViewById<TextView>(Resource.Id.label_doj),
                    TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(
                    base.Activity,

                    base.Activity.FindViewById<TextView>(Resource.Id.label_gender),
                    TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(
                    base.Activity,
                    base.Activity.FindViewById<TextView>(Resource.Id.label_mobile_number),
                    TypefaceStyle.Normal);
                    Utility.SetTypeFacePoppinsLight(
                    base.Activity,
                    base.Activity.FindViewById<TextView>(Resource.Id.label_email),
                    TypefaceStyle.Normal);
                }
                catch (Exception ex)
                {
                    Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, base.Activity);
                }
            }

            /// <summary>
            /// Handles the socket reply for the person request. serverEx is a failure reported by
            /// the server, responseData is the person, and the Message argument is not read here.
            /// It detaches both handlers first, then dismisses the progress dialog. It then either
            /// rethrows the failure or stores the person and fills the views.
            /// </summary>
            public void GetPersonIdFromServerResponse(Exception serverEx, ISCUser responseData, Project9Entities.Entities.Message e)
            {
                try
                {
                    VALSAVANSocketManager.OnGetPersonByIdResponse -=new VALSAVANSocketManager.GetPersonByIdDataCallBack(GetPersonIdFromServerResponse);
                    Utility.MainConnection.OnErrorOrCloseResponse -=new VALSAVANSocketManager.OnErrorOrCloseCallBack(GetPersonIdErrorOrCloseResponse);

                    this.Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                    });

                    if (serverEx != null)
                    {
                        // Rethrowing sends the server's failure into the typed catch blocks below,
                        // so each kind of failure gets its own handling.
                        throw serverEx;
                    }

                    // When the reply carries no person, the method returns and userDetails keeps
                    // its earlier value.
                    if (responseData == null)
                    {
                        Toast.MakeText(
                            base.Activity,
                            "response data i.e., people object is null",
                            ToastLength.Long);
                        return;
                    }

                    // Stored on the callback thread before the UI work is posted, so
                    // PopulateUserDetails reads the new person.
                    this.userDetails = responseData;
                    this.Activity.RunOnUiThread(() =>
                    {
                        if (this.userDetails != null)
                        {
                            var currentPerson = this.userDetails;
                            List<PeopleCategory> peopleCategories = new List<PeopleCategory>();

                            try
                            {
                                // TRADESLIST holds the category list as JSON. When it is absent,
                                // or when parsing it throws, peopleCategories stays the empty list
                                // created above.
                                if (Utility.GetUserPreference("TRADESLIST") != null)
                                {
                                    peopleCategories = JsonConvert.DeserializeObject<List<PeopleCategory>>(Utility.GetUserPreference("TRADESLIST"));
                                }
                            }
                            catch (Exception ex)
                            {
                                this.Activity.RunOnUiThread(() =>
                                {
                                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                                    Utility.DismissProgressDialogWithOutHeader();
                                    Utility.ShowGlobalException(this.Activity);
                                });
                            }
                            // Deserializing the JSON text "null" yields null, which is why
                            // peopleCategories is checked here as well.
                            if (currentPerson != null && currentPerson.PeopleCategoryIds != null && peopleCategories != null)
                            {
                                // Takes the first stored category whose Id is in the person's ids;
                                // for example, stored Ids 1, 3, 7 and person ids [7, 3] give the
                                // category with Id 3.
                                this.categoryList = peopleCategories.Where(m => currentPerson.PeopleCategoryIds.Contains(m.Id)).FirstOrDefault();
                            }

                            // The views are filled even when no category matched or the category
                            // list failed to load.
                            this.PopulateUserDetails();
                        }
                    });
                }
                 catch (BadRequestException ex)
                 {
                     // A bad-request failure from the server is handled the same way as one raised
                     // while sending.
                     this.Activity.RunOnUiThread(() =>
                     {
                         Utility.DismissProgressDialogWithOutHeader();
                         Toast.MakeText(
                             this.Activity, "Bad/Invalid request to server, please check all the parameters.", ToastLength.Long)
                             .Show();
                         ExceptionHandler.Instance.HandleException(ex, this.Activity);
                     });
                 }
                catch (ForbiddenException ex)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowForbiddenException(this.Activity);
                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                    });
                }
                catch (TokenException ex)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowInvalidTokenException(this.Activity);
                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                    });
                }
                catch (NoDataFoundException ex)
                {
                    // No-data, internal-communication and connectivity failures are only reported
                    // and the dialog dismissed; no extra message is shown to the user.
                    this.Activity.RunOnUiThread(() =>
                    {
                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                    });
                }
                catch (InternalCommunicationException ex)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                    });
                }
                catch (ConnectivityException ex)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        Log.Error("YUVA KERATALU", ex.Message);
                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                    });
                }
                catch (Exception ex)
                {
                    // Any other failure also shows the global error message after reporting.
                    this.Activity.RunOnUiThread(() =>
                    {
                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowGlobalException(this.Activity);
                    });
                }
            }


            /// <summary>
            /// Runs when the socket connection reports an error or closes while the person request
            /// is pending. It detaches both handlers so a late reply is ignored, then dismisses the
            /// dialog and asks the user to try again.
            /// </summary>
            public void GetPersonIdErrorOrCloseResponse(ErrorType type)
            {
                try
                {
                    VALSAVANSocketManager.OnGetPersonByIdResponse -=new VALSAVANSocketManager.GetPersonByIdDataCallBack(GetPersonIdFromServerResponse);
                    Utility.MainConnection.OnErrorOrCloseResponse -=new VALSAVANSocketManager.OnErrorOrCloseCallBack(GetPersonIdErrorOrCloseResponse);

                    this.Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            Toast.MakeText(
                                this.Activity,
                                "Unable to get the data. Please try again later.",
                                ToastLength.Long)
                                .Show();
                        }
                        catch (Exception ex)
                        {
                            // Posts again from inside UI-thread code, so the error handling runs
                            // on the next pass of the UI loop.
                            this.Activity.RunOnUiThread(() =>
                            {
                                ExceptionHandler.Instance.HandleException(ex, this.Activity);
                                Utility.DismissProgressDialogWithOutHeader();
                                Utility.ShowGlobalException(this.Activity);
                            });
                        }
                    });
                }
                catch (Exception ex)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowGlobalException(this.Activity);
                    });
                }
            }

            /// <summary>
            /// Copies the person's fields into the profile views and, when an image URL is set,
            /// starts the image download. It is called from both the intent path and the
            /// server-response path.
            /// </summary>
            public void PopulateUserDetails()
            {
                try
                {
                    if (this.userDetails == null)
                    {
                        return;
                    }

                    base.Activity.FindViewById<TextView>(Resource.Id.username_value).Text = this.userDetails.Name;
                    base.Activity.FindViewById<TextView>(Resource.Id.label_email).Text = this.userDetails.Email;
                    base.Activity.FindViewById<TextView>(Resource.Id.label_doj).Text = this.userDetails.DOB;
                    base.Activity.FindViewById<TextView>(Resource.Id.label_gender).Text
                        = string.IsNullOrEmpty(this.userDetails.Gender) ? "male" : this.userDetails.Gender;
                    base.Activity.FindViewById<TextView>(Resource.Id.label_mobile_number).Text
                        = this.userDetails.MobileNumber;

                    if (!string.IsNullOrEmpty(this.userDetails.ImageURL))
                    {
                        var imgView = base.Activity.FindViewById<ImageView>(Resource.Id.profile_image);

                        // Relative paths are prefixed with the CDN root; for example,
                        // "Images/a.jpg" becomes IMAGECDNPATH + "Images/a.jpg". Any URL containing
                        // "http" is used as is.
                        string imagePath = (this.userDetails.ImageURL).Contains("http") ?
                            this.userDetails.ImageURL : LibraryConstants.IMAGECDNPATH + this.userDetails.ImageURL;

                        (this.Activity as BaseActivity).BeginDownloadingImage(imgView, imagePath, this.Activity, true, "H");
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("Error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, base.Activity);
                }
            }

            /// <summary>
            /// Builds an intent from a tag, compared in lower case, and starts it. "callhospital"
            /// and "call" open the dialer, "sms" opens a text message with a fixed body, and "mail"
            /// opens an email with the person's address and a greeting. "chat" returns early when
            /// the shown person's Id equals the stored UserUniqueId.
            /// </summary>
            private void HandleEventListner_Click(object sender, EventArgs e, string tag)
            {
                try
                {
                    Intent eventData = null;
                    var key = tag.ToLower();
                    switch (key)
                    {
                        case "chat":
                            string senderId = Utility.GetUserPreference("UserUniqueId");
                            if (this.userDetails.Id.ToString().Equals(senderId))
                            {
                                return;
                            }

                            break;
                        case "callhospital":
                            eventData = new Intent(Intent.ActionDial);
                            eventData.SetData(Android.Net.Uri.Parse("tel:" + this.userDetails.MobileNumber));
                            break;
                        case "sms":
                            var messageBody = "Hello \nFrom CYVAREL";
                            var uri = Android.Net.Uri.Parse("smsto:" + this.userDetails.MobileNumber);
                            eventData = new Intent(Intent.ActionSendto, uri);
                            eventData.PutExtra("sms_body", messageBody);
                            break;
                        case "mail":
                            var messageBodyTxt = "Hello " + this.userDetails.Name;
                            eventData = new Intent(Intent.ActionSend);
                            eventData.PutExtra(Android.Content.Intent.ExtraEmail, new String[] { this.userDetails.Email });
                            eventData.SetType("plain/text");
                            eventData.PutExtra(Android.Content.Intent.ExtraText, messageBodyTxt);
                            break;
                        case "call":
                            eventData = new Intent(Intent.ActionDial);
                            // Unlike "callhospital", this dials the number with a leading "+".
                            eventData.SetData(Android.Net.Uri.Parse("tel:+" + this.userDetails.MobileNumber));
                            break;
                        default:
                            break;
                    }

                    // Any exception thrown while starting the intent is passed to ExceptionHandler
                    // below.
                    this.Activity.StartActivity(eventData);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, base.Activity);
                }
            }
        }
    }
}
