/*
 * Shows and edits the signed-in user's profile in an activity that only hosts one nested fragment
 * and closes on Up or Back. The fragment fills its fields from cached profile JSON kept in
 * preferences. It lets the user pick gender, date of birth and a photo, and fills an address
 * dialog in two ways: from the device location through a background lookup, or from country, state
 * and city picker activities whose results return through OnActivityResult. Saving copies the
 * screen values into a helper object and sends it on the shared connection. The reply or an
 * error/close event reaches handlers that first unsubscribe themselves, then update the UI on the
 * UI thread and store the returned user back into preferences.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Net;
using Newtonsoft.Json;
using Project9Android.Fragments;
using Project9Android.Util;
using Project9Entities.Helpers;
using Project9Entities.Entities;
using Project9Entities.OperationalEntities;
using PCLServiceLib;
using PCLServiceLib.Engines;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Support.V4.Widget;
using Java.Util;
using Android.Locations;
using ZXing.Mobile;
using ZXing.QrCode;
using Project9Entities.Exceptions;

namespace Project9Android.Activities
{
    /// <summary>
    /// Portrait only; AdjustPan makes the soft keyboard pan the window instead of resizing it, so
    /// the profile layout keeps its size while typing.
    /// </summary>
    [Activity(Label = "MyDashboardActivity", Theme = "@style/AppTheme", ScreenOrientation =ScreenOrientation.Portrait,WindowSoftInputMode = SoftInput.AdjustPan)]
    public class MyDashboardActivity : BaseActivity
    {
        /// <summary>
        /// Handles the action bar Up button, which OnActivityCreated enables through
        /// SetDisplayHomeAsUpEnabled. It finishes the activity, and the base handler still runs
        /// afterwards for every item, Home included.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    Finish();
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Finish is called after the base back handling, so the activity is closed even when the
        /// base implementation does not do so itself.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            this.Finish();
        }

        /// <summary>
        /// The activity's only work is to place the profile fragment in the parent container
        /// through the BaseActivity helper; an exception there is only logged.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            try
            {
                SetFragmentToParentContainer(new MyDashBoardMainFragment());
            }
            catch (Exception ex)
            {
                Log.Error("ERROR::",ex.Message);
            }
        }


        /// <summary>
        /// Nested fragment that implements the date-set callback itself, so DOB_Click can pass it
        /// as the listener of the date picker. It keeps the inflated root view, the address,
        /// privacy and preferences dialogs, and the bytes of a newly chosen photo until the next
        /// save.
        /// </summary>
        public class MyDashBoardMainFragment : BaseFragment, DatePickerDialog.IOnDateSetListener
        {
            /// <summary>
            /// Standard Android notification error icon, used as the drawable in every SetError
            /// call on the name, email and state fields.
            /// </summary>
            private const int InputErrorIconId = Android.Resource.Drawable.StatNotifyError;
            /// <summary>
            /// Theme resource id passed to the Dialog constructor in Gender_Click.
            /// </summary>
            private const int GenderDialogThemeId = 16973939;

            /// <summary>
            /// Static, so one value is shared by every instance of this fragment and read or
            /// written only through the IsUpdatedWall property.
            /// </summary>
            private static bool isUpdatedWall;
            /// <summary>
            /// Set from the "PERSONDATA" preference in PopulateUserDetails and stays null when that
            /// preference is empty. OnDateSet and UpdateProfileDetails dereference it inside their
            /// try blocks; PopulateUserAddress skips filling when it is null.
            /// </summary>
            private People userDetails;
            /// <summary>
            /// Written on a thread-pool thread in GetUserCurrentAddress and read on the UI thread
            /// inside the RunOnUiThread callback that is queued after the write.
            /// </summary>
            private PersonModel personAddressModel;
            /// <summary>
            /// Starts as the moment the fragment was created; OnDateSet replaces it with the date
            /// part chosen in the picker.
            /// </summary>
            DateTime date = DateTime.Now;
            /// <summary>
            /// Root view inflated in OnCreateView. If inflation throws it stays null, and
            /// OnActivityCreated then fails on its first lookup and ends in its catch.
            /// </summary>
            private View view;
            private Dialog addressDialog;
            /// <summary>
            /// Bytes of the last photo taken or picked, set in OnActivityResult. It is null until
            /// then, and UpdateProfileDetails attaches it only when non-null. It is not cleared
            /// after a save, so a later save in the same fragment sends the same bytes again.
            /// </summary>
            private byte[] imageBytes;
            /// <summary>
            /// Last choice made in the gender dialog; it defaults to male and decides which option
            /// is highlighted when the dialog opens again. It is not read from the stored profile.
            /// </summary>
            private bool isMale = true;
            private Dialog privacyDialog;
            private Dialog preferencesDialog;

            public static bool IsUpdatedWall
            {
                get { return isUpdatedWall; }
                set { isUpdatedWall = value; }
            }

            /// <summary>
            /// Inflates without attaching to the container (false), since the fragment manager adds
            /// the returned view itself. On failure the error goes to the shared handler and null
            /// is returned.
            /// </summary>
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                try
                {
                    view = inflater.Inflate(Resource.Layout.my_dashboard_layout, container, false);
                }
                catch (Exception ex)
                {
                    Log.Error("Error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
                return view;
            }

            /// <summary>
            /// Receives results from the country, state and city pickers and from the photo capture
            /// or pick. The request codes are tested with separate ifs, then a final if/else for
            /// codes 0 and 1, so each result runs exactly the branch of its own code.
            /// </summary>
            public override void OnActivityResult(int requestCode, int resultCode, Intent data)
            {
                base.OnActivityResult(requestCode, resultCode, data);
                try
                {
                    // Result code 0 is Android's RESULT_CANCELED, so a cancelled picker or camera
                    // leaves every field as it was.
                    if (resultCode == 0)
                        return;
                    // A new country invalidates the old state, city, pin code and street, so all
                    // four are cleared. State and city go back to gray, and the country gets the
                    // highlight color and loses focus.
                    if (requestCode == Constants.COUNTRYCODEIDENTITY)
                    {
                        // countryCode is read but not used further here; only the name is shown.
                        var countryCode = data.GetStringExtra("SelectedCountryCode");
                        var countryName = data.GetStringExtra("SelectedCountryName");
                        addressDialog.FindViewById<TextView>(Resource.Id.txtCountry).Text = countryName;
                        addressDialog.FindViewById<TextView>(Resource.Id.txtState).Text = string.Empty;
                        addressDialog.FindViewById<TextView>(Resource.Id.txtCity).Text = string.Empty;
                        addressDialog.FindViewById<TextView>(Resource.Id.txtPinCode).Text = string.Empty;
                        addressDialog.FindViewById<EditText>(Resource.Id.txtState).SetTextColor(Color.Gray);
                        addressDialog.FindViewById<EditText>(Resource.Id.txtCountry).SetTextColor(Color.ParseColor("#10b48f"));
                        addressDialog.FindViewById<EditText>(Resource.Id.txtCountry).ClearFocus();
                        addressDialog.FindViewById<EditText>(Resource.Id.txtCity).SetTextColor(Color.Gray);
                        addressDialog.FindViewById<EditText>(Resource.Id.txtAddress).Text = string.Empty;
                    }
                    // A new state clears city and pin code. The literal "choose state" counts as
                    // no selection, just like empty text: only a real state name is colored and
                    // has its error cleared, otherwise the field is grayed.
                    if (requestCode == Constants.STATECODEIDENTITY)
                    {
                        TextView state = addressDialog.FindViewById<TextView>(Resource.Id.txtState);
                        state.Text = data.GetStringExtra("STATE");
                        addressDialog.FindViewById<TextView>(Resource.Id.txtCity).Text = string.Empty;
                        addressDialog.FindViewById<TextView>(Resource.Id.txtPinCode).Text = string.Empty;
                        if (!string.IsNullOrEmpty(state.Text.ToString())&&!state.Text.ToString().Equals("choose state"))
                        {
                            addressDialog.FindViewById<EditText>(Resource.Id.txtState).SetTextColor(Color.ParseColor("#10b48f"));
                            addressDialog.FindViewById<EditText>(Resource.Id.txtState).SetError(null,null);
                        }
                        else
                        {
                            addressDialog.FindViewById<EditText>(Resource.Id.txtState).SetTextColor(Color.Gray);
                        }
                        addressDialog.FindViewById<EditText>(Resource.Id.txtCity).SetTextColor(Color.Gray);
                        addressDialog.FindViewById<EditText>(Resource.Id.txtAddress).Text = string.Empty;

                    }
                    // A city choice clears its error and pin code and street, but keeps country
                    // and state.
                    if (requestCode == Constants.CITYCODEIDENTITY)
                    {
                        addressDialog.FindViewById<TextView>(Resource.Id.txtCity).Text = data.GetStringExtra("CITY");
                        addressDialog.FindViewById<EditText>(Resource.Id.txtCity).SetError(null,null);
                        addressDialog.FindViewById<TextView>(Resource.Id.txtCity).SetTextColor(Color.ParseColor("#10b48f"));
                        addressDialog.FindViewById<EditText>(Resource.Id.txtPinCode).Text = string.Empty;
                        addressDialog.FindViewById<EditText>(Resource.Id.txtAddress).Text = string.Empty;

                    }

                    // Request code 0 carries the picture either as a small bitmap under the "data"
                    // extra or as a Uri. Without extras, only a media-scan broadcast for the
                    // returned Uri is sent; the picture is neither shown nor kept for upload.
                    if (requestCode == 0)
                    {
                        var extras = data?.Extras;
                        ImageView profilePic;
                        // The photo view is looked up through the activity rather than the
                        // fragment's root view; both reach the same inflated layout once it is
                        // attached.
                        profilePic = (ImageView)Activity.FindViewById(Resource.Id.personPhoto);
                        Bitmap photo = null;
                        if (extras != null)
                        {
                            // If the "data" bitmap is missing, the default drawable is set.
                            // Otherwise the raw bitmap bytes are kept for upload and a rounded
                            // copy is displayed.
                            photo = (Bitmap)data.Extras.GetParcelable("data");
                            if (photo == null)
                            {
                                profilePic.SetBackgroundResource(Resource.Drawable.person_default_img);
                            }
                            else
                            {
                                imageBytes = Utility.GetImageBytesFromBitmap(photo);
                                profilePic.SetImageBitmap(Utility.GetRoundedShape(photo));
                            }

                        }
                        else
                        {
                            var selectedImageUri = data.Data;
                            Intent mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                            var file = selectedImageUri;
                            mediaScanIntent.SetData(file);
                            Activity.SendBroadcast(mediaScanIntent);

                        }
                    }
                    else if (requestCode == 1)
                    {
                        // Request code 1 reads the image from the file held by
                        // Utility.CreateFilePathsForImageOrVideo. The media scanner is told about
                        // that file first, then a thumbnail is decoded from the same path.
                        Intent mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                        var file = Android.Net.Uri.FromFile(Utility.CreateFilePathsForImageOrVideo.File);
                        mediaScanIntent.SetData(file);
                        Activity.SendBroadcast(mediaScanIntent);
                        ImageView profilePic = (ImageView)Activity.FindViewById(Resource.Id.personPhoto);
                        Bitmap photo = Utility.GetThumbnailBitmap(Utility.CreateFilePathsForImageOrVideo.File.Path, Activity);
                        // The same rule applies as in the extras branch: no thumbnail means the
                        // default image, otherwise the bytes are kept and the rounded image is
                        // shown.
                        if (photo == null)
                        {
                            profilePic.SetBackgroundResource(Resource.Drawable.person_default_img);
                        }
                        else
                        {
                            imageBytes = Utility.GetImageBytesFromBitmap(photo);
                            profilePic.SetImageBitmap(Utility.GetRoundedShape(photo));
                        }

                    }

                }catch(Exception ex)
                {
                    // Any exception from the branches above, for example a missing dialog view,
                    // goes to the shared handler instead of crashing the fragment.
                    ExceptionHandler.Instance.HandleException(ex,Activity);
                }
                
            }

            

            /// <summary>
            /// Runs once the host activity exists. It sets the title and Up arrow, records the
            /// activity and last known location, applies fonts, wires the click handlers, builds
            /// the address and privacy dialogs, starts an address lookup when a location is known,
            /// and finally fills the fields from the stored profile. addressDialog has to exist
            /// before the lookup or any picker handler touches it.
            /// </summary>
            public override void OnActivityCreated(Bundle savedInstanceState)
            {
                base.OnActivityCreated(savedInstanceState);
                try
                {
                    // The as-cast gives null for a host that is not a BaseActivity, and the next
                    // statement then throws into the catch below.
                    BaseActivity myParent = Activity as BaseActivity;
                    myParent.Title = "My Profile";
                    myParent.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                    CurrentActivity = Activity;
                    // The last known location is stored in the static BaseActivity.CurrentLoc,
                    // which ShowGpsOffDialog and TakeCurrentAddres_Click read later.
                    var location = Utility.GetLastBestLocation(Activity);
                    BaseActivity.CurrentLoc = location;
                    // The three settings icons get the same color filter, so they all use one
                    // tint.
                    view.FindViewById<ImageView>(Resource.Id.settingsAddress).SetColorFilter(Color.ParseColor("#ffffff"));
                    view.FindViewById<ImageView>(Resource.Id.settingsPrivacy).SetColorFilter(Color.ParseColor("#ffffff"));
                    view.FindViewById<ImageView>(Resource.Id.settingsPreferences).SetColorFilter(Color.ParseColor("#ffffff"));

                    // Each profile label, field and the update button gets the same light typeface
                    // through the Utility helper.
                    Utility.SetTypeFaceRobotoLight(Activity, view.FindViewById<EditText>(Resource.Id.personName), "");
                    Utility.SetTypeFaceRobotoLight(Activity, view.FindViewById<EditText>(Resource.Id.personEmail), "");
                    Utility.SetTypeFaceRobotoLight(Activity, view.FindViewById<TextView>(Resource.Id.personaddress), "");
                    Utility.SetTypeFaceRobotoLight(Activity, view.FindViewById<TextView>(Resource.Id.personAddressLbl), "");
                    Utility.SetTypeFaceRobotoLight(Activity, view.FindViewById<TextView>(Resource.Id.personGenderLbl), "");
                    Utility.SetTypeFaceRobotoLight(Activity, view.FindViewById<TextView>(Resource.Id.personGender), "");
                    Utility.SetTypeFaceRobotoLight(Activity, view.FindViewById<TextView>(Resource.Id.personDobLbl), "");
                    Utility.SetTypeFaceRobotoLight(Activity, view.FindViewById<TextView>(Resource.Id.profileNameLbl), "");
                    Utility.SetTypeFaceRobotoLight(Activity, view.FindViewById<EditText>(Resource.Id.personMobileNumber), "");
                    Utility.SetTypeFaceRobotoLight(Activity, view.FindViewById<TextView>(Resource.Id.personEmailLbl), "");
                    Utility.SetTypeFaceRobotoLight(Activity, view.FindViewById<Button>(Resource.Id.btnUpdateUserProfile), "");


                    // The gender row, photo and date row each open their own picker; the photo
                    // leads to SelectProfilePicture and the date row to the date picker.
                    view.FindViewById<LinearLayout>(Resource.Id.genderBtn).Click += Gender_Click;
                    view.FindViewById<ImageView>(Resource.Id.personPhoto).Click += File_BrowseClick;
                    view.FindViewById<ImageView>(Resource.Id.personPhoto).Tag = "profile";
                    view.FindViewById<LinearLayout>(Resource.Id.personDob).Click += DOB_Click;
                    // The address dialog is built here, before any lookup, so PopulateUserAddress
                    // and the picker results always find its fields.
                    addressDialog = new Dialog(Activity);
                    addressDialog.RequestWindowFeature(1);
                    addressDialog.SetCancelable(true);
                    addressDialog.SetContentView(Resource.Layout.city_details);
                    // The fragment's own CurrentLoc is copied from the static value; the test
                    // below checks the static one.
                    CurrentLoc = BaseActivity.CurrentLoc;
                    if (BaseActivity.CurrentLoc != null)
                    {
                        // The lookup runs only when city or pin code is still empty in the newly
                        // built dialog.
                        if (String.IsNullOrEmpty(addressDialog.FindViewById<TextView>(Resource.Id.txtCity).Text) || String.IsNullOrEmpty(addressDialog.FindViewById<TextView>(Resource.Id.txtPinCode).Text))
                        {
                            // Latitude and longitude are sent as one "lat,lng" string, for example
                            // "12.97,77.59". ToString uses the invariant culture, so the decimal
                            // separator is always a dot.
                            GetUserCurrentAddress(CurrentLoc.Latitude.ToString(CultureInfo.InvariantCulture)+ ","+ CurrentLoc.Longitude.ToString(CultureInfo.InvariantCulture));
                        }

                    }
                    // All three settings icons share OpenSettingDialog, which tells them apart by
                    // their Tag.
                    view.FindViewById<ImageView>(Resource.Id.settingsPreferences).Click += OpenSettingDialog;
                    view.FindViewById<ImageView>(Resource.Id.settingsPrivacy).Click += OpenSettingDialog;
                    view.FindViewById<ImageView>(Resource.Id.settingsAddress).Click += OpenSettingDialog;

                    // State, city and country fields share AddressEvent_Click, which dispatches on
                    // each view's Tag.
                    addressDialog.FindViewById<TextView>(Resource.Id.txtState).Click += AddressEvent_Click;
                    addressDialog.FindViewById<TextView>(Resource.Id.txtCity).Click += AddressEvent_Click;
                    addressDialog.FindViewById<TextView>(Resource.Id.txtCountry).Click += AddressEvent_Click;


                    // Built here so that OpenPrivacySettingsDialog finds it non-null and reuses
                    // it, keeping the switch handlers wired below.
                    privacyDialog = new Dialog(Activity);
                    privacyDialog.RequestWindowFeature(1);
                    privacyDialog.SetCancelable(true);
                    privacyDialog.SetContentView(Resource.Layout.privacy_settings_popup);

                    // The three privacy switches share one handler, which tells them apart by Tag.
                    privacyDialog.FindViewById<Switch>(Resource.Id.togleAllowProfilePhotoSharing).CheckedChange += Switch1_CheckedChange;

                    privacyDialog.FindViewById<Switch>(Resource.Id.togleAllowContactDetailsDisplay).CheckedChange += Switch1_CheckedChange;

                    privacyDialog.FindViewById<Switch>(Resource.Id.togleAllowMailSharing).CheckedChange += Switch1_CheckedChange;

                    // Remove-then-add guarantees the handler is attached only once to this view,
                    // even if this code runs again for the same dialog.
                    addressDialog.FindViewById<LinearLayout>(Resource.Id.takeCurrentAddress).Click -= TakeCurrentAddres_Click;
                    addressDialog.FindViewById<LinearLayout>(Resource.Id.takeCurrentAddress).Click += TakeCurrentAddres_Click;

                    // The save button leads through UpdateUserProfile_Click to
                    // UpdateProfileDetails.
                    view.FindViewById<Button>(Resource.Id.btnUpdateUserProfile).Click += UpdateUserProfile_Click;
                    // Runs last, so the fields are filled after fonts and handlers are set.
                    // userDetails is set here and used later by saves, date changes and address
                    // filling.
                    PopulateUserDetails();
                }
                catch (Exception ex)
                {
                    Log.Error("Error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }

            }

            /// <summary>
            /// Callback from the DatePickerDialogFragment started in DOB_Click. The parameter named
            /// view hides the field, so view.DateTime is the picker's value. Only the date part is
            /// kept, shown as month/day/two-digit year, and written into userDetails so the next
            /// save sends it. For example, 5 March 1990 shows "03/05/90".
            /// </summary>
            public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
            {
                try
                {
                    date = view.DateTime.Date;
                    Activity.FindViewById<TextView>(Resource.Id.personDobLbl)
                        .Text = date.ToString("MM/dd/yy");
                    // If no profile was cached, userDetails is null; the exception is caught below
                    // and only logged, and the label has already changed.
                    userDetails.DOB = date;
                }
                catch (Exception ex)
                {
                    Log.Error("ERROR", ex.Message);
                }
            }


            /// <summary>
            /// Handler for the connection's error or close event during a save. It first detaches
            /// both save handlers so that no later event fires for this request, then shows a
            /// failure toast on the UI thread.
            /// </summary>
            public void CreateOrUpdatePersonErrorOrCloseResponse(ErrorType type)
            {
                try
                {
                    // Unsubscribing from both events here, and again in
                    // CreateOrUpdatePersonResponse, means whichever of the two arrives first ends
                    // the request for this fragment.
                    VALSAVANSocketManager.OnCreateOrUpdatePersonResponse -= CreateOrUpdatePersonResponse;
                    Utility.MainConnection.OnErrorOrCloseResponse -= CreateOrUpdatePersonErrorOrCloseResponse;
                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            Toast.MakeText(Activity, "Something went wrong unable to update your profile. Please try again later.", ToastLength.Long).Show();
                        }
                        catch (Exception ex)
                        {
                            // This catch already runs on the UI thread; it posts again to run the
                            // shared handler, dismiss any progress dialog and show the generic
                            // error notice.
                            Activity.RunOnUiThread(() =>
                            {
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                                Utility.DismissProgressDialogWithOutHeader();
                                Utility.ShowGlobalException(Activity);
                            });
                        }
                    });
                }
                catch (Exception ex)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        ExceptionHandler.Instance.HandleException(ex, Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowGlobalException(Activity);
                    });
                }
            }


            /// <summary>
            /// Reply handler for CreateOrUpdatePersonAsync, raised through the static
            /// VALSAVANSocketManager event. It unsubscribes both handlers first, so each save gets
            /// at most one reply callback. A server exception is rethrown so the typed catch blocks
            /// below can choose the message; otherwise the UI is updated with RunOnUiThread.
            /// </summary>
            public void CreateOrUpdatePersonResponse(Exception serverEx, ISCUser responseData, Project9Entities.Entities.Message e)
            {
                try
                {
                    VALSAVANSocketManager.OnCreateOrUpdatePersonResponse -= CreateOrUpdatePersonResponse;
                    Utility.MainConnection.OnErrorOrCloseResponse -= CreateOrUpdatePersonErrorOrCloseResponse;
                    if (serverEx != null)
                    {
                        // Rethrowing lets the catch clauses below sort the server error by type;
                        // they run from specific types down to Exception last.
                        throw serverEx;
                    }
                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {

                            // The progress dialog is dismissed before the result is checked, so it
                            // closes for both a filled and a null reply.
                            Utility.DismissProgressDialogWithOutHeader();
                            // A non-null reply replaces the cached "PERSONDATA" JSON and the
                            // stored image URL, so PopulateUserDetails shows the saved values next
                            // time. A null reply only shows the failure toast and leaves the cache
                            // as it was.
                            if (responseData != null)
                            {
                                Toast.MakeText(Activity, "Succesfully updated.", ToastLength.Long).Show();
                                Utility.SetUserPreferences("PERSONDATA", JsonConvert.SerializeObject(responseData));
                                Utility.SetUserPreferences("CURRENTPERSONIMAGE", responseData.ImageURL);
                            }
                            else
                            {
                                Toast.MakeText(Activity, "Unable to update your profile. Please try again later.", ToastLength.Long).Show();
                            }
                        }
                        catch (Exception ex)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                                Utility.DismissProgressDialogWithOutHeader();
                                Utility.ShowGlobalException(Activity);
                            });
                        }


                    });
                }
                catch (BadRequestException ex)
                {
                    // Each typed catch posts its work with RunOnUiThread and dismisses the
                    // progress dialog; bad requests show a toast about parameters.
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Toast.MakeText(Activity, "Bad/Invalid request to server, please check all the parameters.", ToastLength.Long).Show();
                        ExceptionHandler.Instance.HandleException(ex, Activity);
                    });
                }
                catch (ForbiddenException ex)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        // Forbidden and invalid-token errors each show their own Utility notice
                        // before the shared handler runs.
                        Utility.ShowForbiddenException(Activity);
                        ExceptionHandler.Instance.HandleException(ex, Activity);
                    });
                }
                catch (TokenException ex)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowInvalidTokenException(Activity);
                        ExceptionHandler.Instance.HandleException(ex, Activity);
                    });
                }
                catch (NoDataFoundException ex)
                {
                    // No-data, internal-communication and connectivity errors get only the shared
                    // handler and a dismiss, without an extra message from this fragment.
                    Activity.RunOnUiThread(() =>
                    {
                        ExceptionHandler.Instance.HandleException(ex, Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                    });
                }
                catch (InternalCommunicationException ex)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        ExceptionHandler.Instance.HandleException(ex, Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                    });
                }
                catch (ConnectivityException ex)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        Log.Error("YUVA KERATALU", ex.Message);
                        ExceptionHandler.Instance.HandleException(ex, Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                    });
                }
                catch (Exception ex)
                {
                    // Any other exception gets the shared handler, a dismiss and the generic
                    // ShowGlobalException notice.
                    Activity.RunOnUiThread(() =>
                    {
                        ExceptionHandler.Instance.HandleException(ex, Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowGlobalException(Activity);
                    });
                }
            }

            /// <summary>
            /// Turns a "lat,lng" string into address fields. It shows a progress dialog, runs the
            /// lookup on a thread-pool thread, and fills the address dialog on the UI thread. A
            /// second progress dialog wraps the fill and is dismissed after it; PopulateUserAddress
            /// also dismisses one itself.
            /// </summary>
            private void GetUserCurrentAddress(String latlang)
            {
                try
                {
                    Utility.ShowProgressDialogWithOutHeader(Activity, "Locating your address...","");
                    ThreadPool.QueueUserWorkItem((t) =>
                    {
                        try
                        {
                            // CommunicationEngine.GetAddressFromLatLng returns the model directly,
                            // so it runs here on the worker thread instead of the UI thread.
                            personAddressModel = CommunicationEngine.GetAddressFromLatLng(latlang);
                            Activity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    // A null result only closes the "Locating" progress dialog.
                                    if (personAddressModel != null)
                                    {
                                        // The message changes to "Populating" only when there is
                                        // something to fill.
                                        Utility.ShowProgressDialogWithOutHeader(Activity, "Populating your address...", "");
                                        PopulateUserAddress();
                                        Utility.DismissProgressDialogWithOutHeader();
                                    }
                                    else
                                    {
                                        Utility.DismissProgressDialogWithOutHeader();
                                    }

                                }
                                catch (Exception ex)
                                {
                                    Log.Error("ERROR::", ex.Message);
                                    Utility.DismissProgressDialogWithOutHeader();
                                }

                            });
                        }
                        catch (NoDataFoundException ex)
                        {
                            // A no-data result shows an info alert with the exception message.
                            // Either button only dismisses it; a new lookup starts only from
                            // another tap on the current-address row.
                            Activity.RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                Alert dialog = null;
                                dialog = new Alert(Activity, AlertType.INFO, string.Empty, ex.Message, "ok", "retry", true);
                                dialog.Click += (o, e) =>
                                {
                                    var result = (AlertResult)o;
                                    if (result == AlertResult.Button1)
                                    {
                                        dialog.Dismiss();
                                    }
                                    else
                                    {
                                        dialog.Dismiss();
                                    }
                                };
                            });
                        }
                        catch (InternalCommunicationException ex)
                        {
                            // Internal-communication errors go to the shared handler first, then
                            // to an error-style alert with the same two buttons, each of which
                            // just dismisses it.
                            Activity.RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                                Alert dialog = null;
                                dialog = new Alert(Activity, AlertType.ERROR, string.Empty, ex.Message, "ok", "retry", true);
                                dialog.Click += (o, e) =>
                                {
                                    var result = (AlertResult)o;
                                    if (result == AlertResult.Button1)
                                    {
                                        dialog.Dismiss();
                                    }
                                    else
                                    {
                                        dialog.Dismiss();
                                    }
                                };

                            });
                        }
                        catch (ConnectivityException ex)
                        {
                            // Connectivity errors and all others dismiss the progress dialog and
                            // go only to the shared handler, without an alert.
                            Activity.RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                Log.Error("ConnectivityException ERORR::", ex.Message);
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                            });
                        }
                        catch (Exception ex)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                            });
                        }

                    });

                }
                catch (Exception)
                {
                    // Covers failures before the work item is queued, such as the first progress
                    // dialog; dismissing keeps a spinner from staying on screen.
                    Utility.DismissProgressDialogWithOutHeader();

                }

            }

            

            /// <summary>
            /// Loads the cached profile JSON from the "PERSONDATA" preference into userDetails and
            /// the main fields. With no cached data nothing is filled and userDetails stays null.
            /// Gender is not written to the screen here, so the gender label keeps its layout text.
            /// </summary>
            private void PopulateUserDetails()
            {
                try
                {
                    if (!string.IsNullOrEmpty(Utility.GetUserPreference("PERSONDATA")))
                    {
                        userDetails =
                            JsonConvert.DeserializeObject<People>(Utility.GetUserPreference("PERSONDATA"));
                        view.FindViewById<EditText>(Resource.Id.personName).Text = userDetails.Name;
                        view.FindViewById<EditText>(Resource.Id.personEmail).Text = userDetails.Email;

                        // The date of birth is shown as day-month-four-digit year; for example,
                        // 1990-03-05 becomes "05-03-1990".
                        view.FindViewById<TextView>(Resource.Id.personDobLbl).Text =
                            userDetails.DOB.ToString("dd-MM-yyyy");
                        view.FindViewById<EditText>(Resource.Id.personMobileNumber).Text = userDetails.MobileNumber;

                        // An image URL containing "http" anywhere is used as it is. Any other
                        // value is treated as a relative path and prefixed with
                        // LibraryConstants.IMAGECDNPATH; for example, "u/12.jpg" becomes
                        // IMAGECDNPATH followed by "u/12.jpg".
                        if (!string.IsNullOrEmpty(userDetails.ImageUrl))
                        {
                            ImageView profilePic = (ImageView)Activity.FindViewById(Resource.Id.personPhoto);
                            string imageUrl = userDetails.ImageUrl;
                            if (userDetails.ImageUrl.Contains("http"))
                            {
                                imageUrl = userDetails.ImageUrl;
                            }else
                            {
                                imageUrl = LibraryConstants.IMAGECDNPATH + userDetails.ImageUrl;
                            }
                            (Activity as BaseActivity).BeginDownloadingImage(profilePic, imageUrl, Activity, true,"H",null);
                        }

                    }
                }
                catch (Exception ex)
                {
                    Log.Error("Error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }


            /// <summary>
            /// Builds the save request from the cached profile overlaid with the current screen
            /// values, validates name and then email, and sends it in the background. Only one
            /// validation error is shown per tap, and the name check comes first.
            /// </summary>
            private void UpdateProfileDetails()
            {
                try
                {
                    var submissionHelper = new PeopleHelperModel();
                    // Starts from the stored JSON deserialized as ISCUser, so fields this screen
                    // does not edit are sent back with their cached values.
                    submissionHelper.PeopleData = JsonConvert.DeserializeObject<ISCUser>(Utility.GetUserPreference("PERSONDATA"));
                    submissionHelper.PeopleData.Name = view.FindViewById<EditText>(Resource.Id.personName).Text;
                    submissionHelper.PeopleData.Email = view.FindViewById<EditText>(Resource.Id.personEmail).Text;
                    // DOB is sent as the default DateTime.ToString text, which follows the
                    // device's current culture.
                    submissionHelper.PeopleData.DOB = userDetails.DOB.ToString();
                    // Gender is read from the personGender label, which MaleOrFemaleSelect_Click
                    // sets to "male" or "female".
                    submissionHelper.PeopleData.Gender = view.FindViewById<TextView>(Resource.Id.personGender).Text;
                    submissionHelper.PeopleData.MobileNumber = view.FindViewById<EditText>(Resource.Id.personMobileNumber).Text;
                    // Only null or empty text is rejected; whitespace-only names and emails pass,
                    // and the email format is not checked.
                    if (string.IsNullOrEmpty(submissionHelper.PeopleData.Name))
                    {
                        // The error is set on the view found through the activity, the same field
                        // that was read through the fragment's root view above.
                        Activity.FindViewById<EditText>(Resource.Id.personName).SetError("please enter name", Resources.GetDrawable(InputErrorIconId));
                        Activity.FindViewById<EditText>(Resource.Id.personName).RequestFocus();
                        Utility.VibrateMe(Activity);
                        return;
                    }
                    else if (string.IsNullOrEmpty(submissionHelper.PeopleData.Email))
                    {
                        Activity.FindViewById<EditText>(Resource.Id.personEmail).SetError("please enter email", Resources.GetDrawable(InputErrorIconId));
                        Activity.FindViewById<EditText>(Resource.Id.personEmail).RequestFocus();
                        Utility.VibrateMe(Activity);
                        return;
                    }
                    // The progress dialog is shown before the work is queued and dismissed at the
                    // end of the UI-thread block once sending has started, not when the reply
                    // arrives.
                    Utility.ShowProgressDialogWithOutHeader(Activity, "loading..", "");
                    ThreadPool.QueueUserWorkItem((t) =>
                    {
                        try
                        {
                            // Remove-then-add keeps at most one subscription of this fragment's
                            // reply handler on the static event, even after several taps on save.
                            VALSAVANSocketManager.OnCreateOrUpdatePersonResponse -= CreateOrUpdatePersonResponse;
                            VALSAVANSocketManager.OnCreateOrUpdatePersonResponse += CreateOrUpdatePersonResponse;
                            Activity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    // Photo bytes are attached only when a new picture was chosen;
                                    // otherwise ImageBinaries keeps its default.
                                    if(imageBytes!=null)
                                    {
                                        submissionHelper.ImageBinaries = imageBytes;
                                    }
                                    // This toast only tells that the request is being sent; the
                                    // result is reported when the reply arrives.
                                    Toast.MakeText(Activity, "Updating your profile...", ToastLength.Long).Show();
                                    Utility.MainConnection.CreateOrUpdatePersonAsync(submissionHelper);
                                    // The error/close handler uses the same remove-then-add
                                    // pattern, so repeated saves never stack subscriptions on the
                                    // shared connection.
                                    Utility.MainConnection.OnErrorOrCloseResponse -=CreateOrUpdatePersonErrorOrCloseResponse;
                                    Utility.MainConnection.OnErrorOrCloseResponse +=CreateOrUpdatePersonErrorOrCloseResponse;
                                }
                                catch (Exception ex)
                                {
                                    Activity.RunOnUiThread(() =>
                                    {
                                        ExceptionHandler.Instance.HandleException(ex, Activity);
                                        Utility.DismissProgressDialogWithOutHeader();
                                        Utility.ShowGlobalException(Activity);
                                    });
                                }
                                // Placed after the try/catch, so the progress dialog is dismissed
                                // whether or not sending threw.
                                Utility.DismissProgressDialogWithOutHeader();
                            });
                        }
                        catch (BadRequestException ex)
                        {
                            // These typed catches match those in CreateOrUpdatePersonResponse;
                            // they handle exceptions thrown on the worker thread before the UI
                            // block is posted.
                            Activity.RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                Toast.MakeText(Activity, "Bad/Invalid request to server, please check all the parameters.", ToastLength.Long).Show();
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                            });
                        }
                        catch (ForbiddenException ex)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                Utility.ShowForbiddenException(Activity);
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                            });
                        }
                        catch (TokenException ex)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                Utility.ShowInvalidTokenException(Activity);
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                            });
                        }
                        catch (NoDataFoundException ex)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                                Utility.DismissProgressDialogWithOutHeader();
                            });
                        }
                        catch (InternalCommunicationException ex)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                                Utility.DismissProgressDialogWithOutHeader();
                            });
                        }
                        catch (ConnectivityException ex)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                Log.Error("YUVA KERATALU", ex.Message);
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                                Utility.DismissProgressDialogWithOutHeader();
                            });
                        }
                        catch (Exception ex)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                ExceptionHandler.Instance.HandleException(ex, Activity);
                                Utility.DismissProgressDialogWithOutHeader();
                                Utility.ShowGlobalException(Activity);
                            });
                        }
                    });
                }
                catch (Exception ex)
                {
                    // Failures while building or validating the request, before any work is
                    // queued, dismiss the dialog and go to the shared handler.
                    Utility.DismissProgressDialogWithOutHeader();
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Copies pin code, country, street, state and city from personAddressModel into the
            /// address dialog. GetUserCurrentAddress calls it only with a non-null model. Nothing
            /// is filled while userDetails is null. State is highlighted when the looked-up state
            /// is non-empty, and city when the stored profile's City is non-empty.
            /// </summary>
            private void PopulateUserAddress()
            {
                try
                {
                    if (userDetails != null)
                    {
                        addressDialog.FindViewById<EditText>(Resource.Id.txtPinCode).Text =  personAddressModel.PinCode;
                        addressDialog.FindViewById<TextView>(Resource.Id.txtCountry).Text =personAddressModel.Country;
                        addressDialog.FindViewById<EditText>(Resource.Id.txtAddress).Text =  personAddressModel.Address;
                        addressDialog.FindViewById<TextView>(Resource.Id.txtState).Text =  personAddressModel.State;
                        addressDialog.FindViewById<TextView>(Resource.Id.txtCity).Text =  personAddressModel.City;
                        if (!string.IsNullOrEmpty(personAddressModel.State))
                        {
                            addressDialog.FindViewById<EditText>(Resource.Id.txtState).SetTextColor(Color.ParseColor("#028A05"));
                        }
                        if (!string.IsNullOrEmpty(userDetails.City))
                        {
                            addressDialog.FindViewById<EditText>(Resource.Id.txtCity).SetTextColor(Color.ParseColor("#028A05"));
                        }
                    }

                    // Dismissed on both the normal and the exception path, so this method always
                    // ends with the progress dialog closed.
                    Utility.DismissProgressDialogWithOutHeader();

                }
                catch (Exception)
                {
                    Utility.DismissProgressDialogWithOutHeader();
                }
            }


            /* If all fields are valid updates the profile */


            private void UpdateUserProfile_Click(Object sender, EventArgs e)
            {
                try
                {
                    // All validation and sending happen in UpdateProfileDetails, which catches its
                    // own errors; this catch only sees what escapes them.
                    UpdateProfileDetails();
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Builds an alert only while BaseActivity.CurrentLoc is null. The first button opens
            /// the system location settings and stores "true" under the "LOCATION" preference. The
            /// second re-reads the last known location and, if there is still none, builds this
            /// alert again.
            /// </summary>
            private void ShowGpsOffDialog()
            {
                try
                {
                    if (BaseActivity.CurrentLoc == null)
                    {
                        Alert dialog = null;
                        dialog = new Alert(Activity, AlertType.INFO, string.Empty, "Couldn't retrieve GPS locaton. Trouble in acquiring the location from GPS service..!", "turn on GPS", "retry", true);
                        dialog.Click += (o, e) =>
                        {
                            var result = (AlertResult)o;
                            if (result == AlertResult.Button1)
                            {
                                StartActivityForResult(new Intent(Android.Provider.Settings.ActionLocationSourceSettings), 1);
                                Utility.SetUserPreference("LOCATION", "true");
                                dialog.Dismiss();
                            }
                            else
                            {
                                // Each retry that still finds no location creates a new alert
                                // through recursion, then dismisses the current one.
                                BaseActivity.CurrentLoc = Utility.GetLastBestLocation(Activity);
                                if (BaseActivity.CurrentLoc == null)
                                {
                                    ShowGpsOffDialog();
                                }

                                dialog.Dismiss();
                            }
                        };
                    }

                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Opens the DatePickerDialogFragment set to today rather than to the stored birth
            /// date, with this fragment as listener so OnDateSet receives the choice.
            /// </summary>
            private void DOB_Click(object sender, EventArgs e)
            {
                try
                {
                    Android.Support.V4.App.FragmentManager fragmentManager = Activity.SupportFragmentManager;
                    DatePickerDialogFragment dialogFragment = new DatePickerDialogFragment(Activity, DateTime.Now, this, "DOB");
                    dialogFragment.Show(fragmentManager, "date");
                }
                catch (Exception ex)
                {
                    Log.Error("Error", ex.Message);
                }


            }

            /// <summary>
            /// Delegates to the inherited SelectProfilePicture with a null argument; exceptions are
            /// only logged at debug level.
            /// </summary>
            private void File_BrowseClick(object sender, EventArgs e)
            {
                try
                {
                    SelectProfilePicture(null);
                }
                catch (Exception ex)
                {
                    Log.Debug("YUVA KERATALU", ex.Message);
                }
            }

            /// <summary>
            /// Builds a new gender dialog on every tap. Both options go to
            /// MaleOrFemaleSelect_Click, which gets the dialog so it can close it. Before the
            /// dialog is shown, the option matching isMale gets its highlighted background.
            /// </summary>
            private void Gender_Click(object sender, EventArgs e)
            {
                try
                {
                    Dialog genderDialog = new Dialog(Activity, GenderDialogThemeId);
                    genderDialog.RequestWindowFeature(1);
                    genderDialog.SetCanceledOnTouchOutside(true);
                    genderDialog.SetContentView(Resource.Layout.male_and_female_csutom);
                    genderDialog.FindViewById(Resource.Id.femaleLayout)
                        .Click += (sender1, tab) => { MaleOrFemaleSelect_Click(sender1, tab, genderDialog); };

                    genderDialog.FindViewById(Resource.Id.maleLayout)
                        .Click += (sender1, tab) => { MaleOrFemaleSelect_Click(sender1, tab, genderDialog); };

                    // Only the current choice's container is highlighted; the other keeps the
                    // background from its layout.
                    if (!isMale)
                    {
                        genderDialog.FindViewById(Resource.Id.femaleLayout).RequestLayout();
                        (genderDialog.FindViewById(Resource.Id.femaleLayout).Parent as View)
                            .SetBackgroundResource(Resource.Drawable.rounder_bordered_bg);
                    }
                    else
                    {
                        genderDialog.FindViewById(Resource.Id.maleLayout).RequestLayout();
                        (genderDialog.FindViewById(Resource.Id.maleLayout).Parent as View)
                            .SetBackgroundResource(Resource.Drawable.rounder_bordered_bg_green);
                    }
                    // Wrap-content sizing is applied to the window before Show, so the dialog
                    // opens at its content size.
                    genderDialog.Window.SetLayout(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                    genderDialog.Show();
                }
                catch (Exception ex)
                {
                    Log.Error("ERROR::",ex.Message);
                }
            }

            /// <summary>
            /// Reads the tapped view's Tag: exactly "FEMALE" selects female, and any other tag
            /// selects male. It updates the personGender label that UpdateProfileDetails sends, the
            /// highlight and isMale, then closes the dialog if it is showing.
            /// </summary>
            private void MaleOrFemaleSelect_Click(object sender, EventArgs e, Dialog genderDialog)
            {
                try {
                    // A missing Tag makes ToString throw; the choice is then only logged and the
                    // dialog stays open.
                    string gecomment = (sender as View).Tag.ToString();
                    // The container highlighted is the tapped view's parent, the same one looked
                    // up through the dialog below.
                    var frameview = (View)((sender as View).Parent);
                    if(gecomment.Equals("FEMALE"))
                    {
                        frameview.SetBackgroundResource(Resource.Drawable.rounder_bordered_bg);
                        Activity.FindViewById<TextView>(Resource.Id.personGender).Text = "female";
                        (genderDialog.FindViewById(Resource.Id.femaleLayout).Parent as View).SetBackgroundResource(Resource.Drawable.rounder_bordered_bg);
                        genderDialog.FindViewById(Resource.Id.femaleLayout).RequestLayout();
                        isMale = false;
                    }
                    else
                    {
                        frameview.SetBackgroundResource(Resource.Drawable.rounder_bordered_bg_green);
                        Activity.FindViewById<TextView>(Resource.Id.personGender).Text = "male";
                        (genderDialog.FindViewById(Resource.Id.maleLayout).Parent as View).SetBackgroundResource(Resource.Drawable.rounder_bordered_bg_green);
                        isMale = true;
                        genderDialog.FindViewById(Resource.Id.maleLayout).RequestLayout();
                    }
                    frameview.RequestLayout();
                    if (genderDialog.IsShowing)
                    {
                        genderDialog.Dismiss();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("ERROR::",ex.Message);
                    Log.Debug("YUVA KERATALU", ex.Message);
                }
            }

            /// <summary>
            /// Requires network; without it a ConnectivityException is thrown and caught below as a
            /// toast. Dispatches on the tapped field's Tag in upper case. Country opens
            /// CountryActivity with the current name, and state opens StatesActivity with the fixed
            /// country code "IN". City first requires a chosen state.
            /// </summary>
            private void AddressEvent_Click(object sender, EventArgs e)
            {
                try
                {
                    if (!Utility.ISNETWORKAVAILABLE)
                    {
                        throw new ConnectivityException("Check your wifi or cellular data connection and retry ...!");
                    }
                    TextView type = sender as TextView;
                    switch (type.Tag.ToString().ToUpper())
                    {
                        case "COUNTRY":
                            Intent countryIntent = new Intent(Activity, typeof(CountryActivity));
                            countryIntent.PutExtra("SelectedCountryName", addressDialog.FindViewById<TextView>(Resource.Id.txtCountry).Text);
                            StartActivityForResult(countryIntent, Constants.COUNTRYCODEIDENTITY);
                            break;
                        case "STATE":
                            Intent stateIntent = new Intent(Activity, typeof(StatesActivity));
                            var countryCode = "IN";
                            stateIntent.PutExtra("COUNTRY", countryCode);
                            StartActivityForResult(stateIntent, Constants.STATECODEIDENTITY);
                            break;
                        case "CITY":
                            var state =
                                addressDialog.FindViewById<TextView>(Resource.Id.txtState)
                                    .Text;
                            // Empty text or "choose state" means no state: the state field gets an
                            // error, focus and red text, and no city picker opens.
                            if (string.IsNullOrEmpty(state)||state.Equals("choose state"))
                            {
                                addressDialog.FindViewById<EditText>(Resource.Id.txtState).SetError("please select state.", Resources.GetDrawable(InputErrorIconId));
                                addressDialog.FindViewById<EditText>(Resource.Id.txtState).RequestFocus();
                                addressDialog.FindViewById<EditText>(Resource.Id.txtState).SetTextColor(Color.Red);
                                return;
                            }
                            var countryCode1 = "IN";
                            List<GeoState> stateModels = null;
                            Intent cityIntent = new Intent(Activity, typeof(CityActivity));
                            if (stateModels == null||stateModels.Count==0)
                            {
                                // States of "IN" are loaded on a worker thread through
                                // Utility.GetStatesOfCountry; the city picker then starts on the
                                // UI thread with the country and the matching state code.
                                ThreadPool.QueueUserWorkItem((t) =>
                                {
                                    try
                                    {
                                        stateModels = Utility.GetStatesOfCountry(Activity, countryCode1); 
                                        Activity.RunOnUiThread(() =>
                                        {
                                            try
                                            {
                                                Utility.DismissProgressDialogWithOutHeader();
                                                // Find compares StateName exactly, including case,
                                                // with the label text, so the label must equal a
                                                // loaded name. Any exception here is only logged,
                                                // and no picker opens.
                                                String selectedStateCode =
                                                    stateModels.Find(m => m.StateName.Equals(state)).StateCode;
                                                cityIntent.PutExtra("COUNTRY", countryCode1);
                                                cityIntent.PutExtra("STATECODE", selectedStateCode);
                                                StartActivityForResult(cityIntent, Constants.CITYCODEIDENTITY);
                                            }
                                            catch (Exception ex)
                                            {
                                                Log.Error("ERROR::",ex.Message);
                                            }
                                        });
                                    }
                                    catch (ConnectivityException ex)
                                    {
                                        // A connectivity failure while loading states shows an
                                        // alert: the first button opens the wireless settings, and
                                        // the second only dismisses it.
                                        Activity.RunOnUiThread(() =>
                                        {
                                            Alert dialog = null;
                                            Utility.DismissProgressDialogWithOutHeader();
                                            dialog = new Alert(Activity, AlertType.ERROR, string.Empty,
                                                ex.Message, "go to settings",
                                                "retry", true);
                                            dialog.Click += (o, e1) =>
                                            {
                                                var result = (AlertResult) o;
                                                if (result == AlertResult.Button1)
                                                {
                                                    Activity.StartActivity(
                                                        new Intent(Android.Provider.Settings.ActionWirelessSettings));
                                                }
                                                else
                                                {
                                                    dialog.Dismiss();
                                                }
                                            };
                                        });
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Error("ERROR::",ex.Message);
                                        ExceptionHandler.Instance.HandleException(ex, Activity);
                                    }

                                });

                            }
                            else
                            {
                                var selectedStateCode =
                                    stateModels.Find(m => m.StateName.Equals(state))
                                        .StateCode;
                                cityIntent.PutExtra("COUNTRY", countryCode1);
                                cityIntent.PutExtra("STATECODE", selectedStateCode);
                                StartActivityForResult(cityIntent, Constants.CITYCODEIDENTITY);
                            }
                            break;
                    }
                }
                catch (ConnectivityException ex)
                {
                    // Caught from the network check at the top and shown as a toast with its
                    // message, after dismissing any progress dialog.
                    Log.Error("ConnectivityException ERORR::",ex.Message);
                    Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Toast.MakeText(Activity, ex.Message, ToastLength.Long).Show();
                    });
                }
                catch (Exception ex)
                {
                    Log.Error("ERROR",ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }


            /// <summary>
            /// The tapped icon's Tag, in lower case, chooses the dialog: "myaddress", "myprivacy"
            /// or "mypreferences". Each tap vibrates first; any other tag only vibrates.
            /// </summary>
            private void OpenSettingDialog(Object sender, EventArgs e)
            {
                try
                {
                    string type = (sender as ImageView).Tag.ToString();
                    Utility.VibrateMe(Activity);
                    switch (type.ToLower())
                    {
                        case "myaddress":
                            OpenAddressDialog();
                            break;
                        case "myprivacy":
                            OpenPrivacySettingsDialog();
                            break;
                        case "mypreferences":
                            OpenPreferencesSettingsDialog();
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("Error", ex.Message);
                }
            }


            /// <summary>
            /// Same dispatch as OpenSettingDialog, but the sender is cast to LinearLayout before
            /// its Tag is read.
            /// </summary>
            private void OpenSearchSettingDialog(Object sender, EventArgs e)
            {
                try
                {
                    string type = (sender as LinearLayout).Tag.ToString();
                    Utility.VibrateMe(Activity);
                    switch (type.ToLower())
                    {
                        case "myaddress":
                            OpenAddressDialog();
                            break;
                        case "myprivacy":
                            OpenPrivacySettingsDialog();
                            break;
                        case "mypreferences":
                            OpenPreferencesSettingsDialog();
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("Error", ex.Message);
                }
            }

            /// <summary>
            /// Builds the preferences dialog on first use and then reuses it; fonts, the
            /// transparent background, wrap-content size and centered gravity are applied again on
            /// every open.
            /// </summary>
            private void OpenPreferencesSettingsDialog()
            {
                try
                {
                    if (preferencesDialog == null)
                    {
                        preferencesDialog = new Dialog(Activity);
                        preferencesDialog.RequestWindowFeature(1);
                        preferencesDialog.SetCancelable(true);
                        preferencesDialog.SetContentView(Resource.Layout.preference_settings_popup);
                    }
                    Utility.SetTypeFaceRobotoLight(Activity, preferencesDialog.FindViewById<TextView>(Resource.Id.preferencesTitle), "");
                    Utility.SetTypeFaceRobotoLight(Activity, preferencesDialog.FindViewById<TextView>(Resource.Id.settingsInfoMesaage), "");
                    
                    preferencesDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                    Android.Views.Window window = preferencesDialog.Window;
                    window.SetLayout(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                    window.SetGravity(GravityFlags.Center);
                    preferencesDialog.Show();
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }


            /// <summary>
            /// addressDialog is already built in OnActivityCreated, so this normally reuses it
            /// together with the field handlers wired there; the null branch builds a plain one
            /// without those handlers.
            /// </summary>
            private void OpenAddressDialog()
            {
                try
                {
                    if (addressDialog == null)
                    {
                        addressDialog = new Dialog(Activity);
                        addressDialog.RequestWindowFeature(1);
                        addressDialog.SetCancelable(true);
                        addressDialog.SetContentView(Resource.Layout.city_details);
                    }
                    Utility.SetTypeFaceRobotoLight(Activity, addressDialog.FindViewById<TextView>(Resource.Id.cityTitle), "");
                    Utility.SetTypeFaceRobotoLight(Activity, addressDialog.FindViewById<TextView>(Resource.Id.settingsInfoMesaage), "");

                    Utility.SetTypeFaceRobotoLight(Activity, addressDialog.FindViewById<EditText>(Resource.Id.txtPinCode), "");
                    Utility.SetTypeFaceRobotoLight(Activity, addressDialog.FindViewById<EditText>(Resource.Id.txtAddress), "");
                    Utility.SetTypeFaceRobotoLight(Activity, addressDialog.FindViewById<TextView>(Resource.Id.txtCountryLbl), "");
                    Utility.SetTypeFaceRobotoLight(Activity, addressDialog.FindViewById<TextView>(Resource.Id.txtCity), "");
                    Utility.SetTypeFaceRobotoLight(Activity, addressDialog.FindViewById<TextView>(Resource.Id.txtState), "");
                    // Same window setup as the preferences dialog: transparent background,
                    // wrap-content size, centered.
                    addressDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                    Android.Views.Window window = addressDialog.Window;
                    window.SetLayout(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                    window.SetGravity(GravityFlags.Center);
                    addressDialog.Show();
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }


            /// <summary>
            /// Shared handler of the three privacy switches. Tag "profilephoto", "phoneprivacy" or
            /// "mailprivacy" picks which label to update, showing "everyone" when on and "nobody"
            /// when off. Only the label text changes; any other tag changes nothing.
            /// </summary>
            private void Switch1_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
            {
                try
                {
                    Switch togleButton = sender as Switch;
                    switch (togleButton.Tag.ToString())
                    {
                        case "profilephoto":

                            if (e.IsChecked)
                            {
                                privacyDialog.FindViewById<TextView>(Resource.Id.prophototogleValue).Text = "everyone";
                            }
                            else
                            {
                                privacyDialog.FindViewById<TextView>(Resource.Id.prophototogleValue).Text = "nobody";
                            }
                            break;
                        case "phoneprivacy":
                            if (e.IsChecked)
                            {
                                privacyDialog.FindViewById<TextView>(Resource.Id.contacttogleValue).Text = "everyone";
                            }
                            else
                            {
                                privacyDialog.FindViewById<TextView>(Resource.Id.contacttogleValue).Text = "nobody";
                            }
                            break;
                        case "mailprivacy":
                            if (e.IsChecked)
                            {
                                privacyDialog.FindViewById<TextView>(Resource.Id.mailtogleValue).Text = "everyone";
                            }
                            else
                            {
                                privacyDialog.FindViewById<TextView>(Resource.Id.mailtogleValue).Text = "nobody";
                            }
                            break;
                    }

                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

    

            /// <summary>
            /// Reuses the privacy dialog built in OnActivityCreated, keeping its switch handlers.
            /// The access label gets the regular typeface and the other labels the light one, and
            /// the window setup is applied again each time.
            /// </summary>
            private void OpenPrivacySettingsDialog()
            {
                try
                {
                    if (privacyDialog == null)
                    {
                        privacyDialog = new Dialog(Activity);
                        privacyDialog.RequestWindowFeature(1);
                        privacyDialog.SetCancelable(true);
                        privacyDialog.SetContentView(Resource.Layout.privacy_settings_popup);
                    }
                    Utility.SetTypeFaceRobotoRegular(Activity, privacyDialog.FindViewById<TextView>(Resource.Id.privacyAccessLbl), TypefaceStyle.Normal);
                    Utility.SetTypeFaceRobotoLight(Activity, privacyDialog.FindViewById<TextView>(Resource.Id.profilephotosubtext), "");
                    Utility.SetTypeFaceRobotoLight(Activity, privacyDialog.FindViewById<TextView>(Resource.Id.prophototogleValue), "");
                    Utility.SetTypeFaceRobotoLight(Activity, privacyDialog.FindViewById<TextView>(Resource.Id.contactsubtext), "");
                    Utility.SetTypeFaceRobotoLight(Activity, privacyDialog.FindViewById<TextView>(Resource.Id.contacttogleValue), "");
                    Utility.SetTypeFaceRobotoLight(Activity, privacyDialog.FindViewById<TextView>(Resource.Id.mailsubtext), "");
                    Utility.SetTypeFaceRobotoLight(Activity, privacyDialog.FindViewById<TextView>(Resource.Id.mailtogleValue), "");
                    privacyDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                    Android.Views.Window window = privacyDialog.Window;
                    window.SetLayout(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                    window.SetGravity(GravityFlags.Center);
                    privacyDialog.Show();
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// The alert opens when there is no location. With a known location and any empty
            /// field among street, state, city and pin code, the address is looked up.
            /// </summary>
            private void TakeCurrentAddres_Click(Object sender, EventArgs e)
            {
                try
                {
                    if (BaseActivity.CurrentLoc == null)
                    {
                       // ShowGpsOffDialog checks CurrentLoc once more itself before building its
                       // alert.
                       ShowGpsOffDialog();
                    }
                    else if (string.IsNullOrEmpty(addressDialog.FindViewById<TextView>(Resource.Id.txtAddress).Text)
                         || string.IsNullOrEmpty(addressDialog.FindViewById<TextView>(Resource.Id.txtState).Text)
                         || string.IsNullOrEmpty(addressDialog.FindViewById<TextView>(Resource.Id.txtCity).Text)
                         || String.IsNullOrEmpty(addressDialog.FindViewById<TextView>(Resource.Id.txtPinCode).Text))
                    {
                       // Uses the same invariant-culture "lat,lng" format as the startup lookup;
                       // when all four fields are already filled, the tap does nothing.
                       GetUserCurrentAddress(BaseActivity.CurrentLoc.Latitude.ToString(CultureInfo.InvariantCulture) + "," + BaseActivity.CurrentLoc.Longitude.ToString(CultureInfo.InvariantCulture));
                    }

                }
                catch (Exception ex)
                {
                    Log.Error("ERROR", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }
        }
    }
}
