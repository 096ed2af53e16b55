/*
 * Runs the profile screen nested in HomeFragment. OnCreateView inflates the Profile layout into
 * the view field. OnActivityCreated depends on that field: it styles the controls, builds the
 * address and privacy dialogs, wires their click and switch handlers and then calls
 * PopulateUserDetails. OnActivityResult routes country, state and city picker results into
 * addressDialog, and routes camera or gallery image results into the profileImage view and the
 * imageBytes field. OnDateSet writes the picked date both to the DOB label and to userDetails, and
 * the other steps catch their exceptions and pass them to ExceptionHandler instead of letting them
 * propagate.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Project9Android.Adapters;
using Project9Android.Util;
using Java.Net;
using System;
using Android.Support.V7.Widget;
using Android.Support.V4.Widget;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Content.PM;
using Android.Support.V4.App;
using Android.Content;
using Newtonsoft.Json;
using Square.Picasso;
using Android.Widget;
using Project9Entities.Entities;
using PCLServiceLib;
using Android.Webkit;
using System.IO;
using System.Linq;
using Android.Text;
using Android.Locations;

namespace Project9Android.Fragments
{
    public partial class HomeFragment : BaseFragment
    {
        /// <summary>
        /// Profile fragment.
        /// </summary>
        public partial class ProfileFragment : BaseFragment, DatePickerDialog.IOnDateSetListener
        {
            /// <summary>
            /// User record being edited; OnDateSet writes DOB into it, so it has to be set before a
            /// date is picked, otherwise the write throws and the error is only logged.
            /// </summary>
            ISCUser userDetails;
            PersonModel personAddressModel;
            /// <summary>
            /// Static, so the flag is shared by every ProfileFragment instance and keeps its value
            /// after a fragment instance is destroyed.
            /// </summary>
            private static bool isUpdatedWall = false;
            public static bool IsUpdatedWall
            {
                get { return isUpdatedWall; }
                set { isUpdatedWall = value; }
            }
            /// <summary>
            /// Inflated root layout, assigned only in OnCreateView; OnActivityCreated and the image
            /// branches of OnActivityResult look up their views through it.
            /// </summary>
            Android.Views.View view;
            /// <summary>
            /// Created in OnActivityCreated and reused afterwards; the country, state and city
            /// branches of OnActivityResult write into its fields, so it has to exist before any
            /// picker result arrives.
            /// </summary>
            Android.App.Dialog addressDialog;
            /// <summary>
            /// Encoded bytes of the most recent profile image; each successful image result
            /// replaces them, while a thumbnail that cannot be decoded leaves the earlier value in
            /// place.
            /// </summary>
            byte[] imageBytes = null;
            Android.App.Dialog privacyDialog;
            Android.App.Dialog preferencesDialog;
            public override Android.Views.View OnCreateView
                (Android.Views.LayoutInflater inflater,
                Android.Views.ViewGroup container,
                Android.OS.Bundle savedInstanceState)
            {
                // If inflation throws, the error is logged and reported, and whatever view already
                // held is returned, which is null on a first creation.
                try
                {

                    view = inflater.Inflate(Resource.Layout.Profile, container, false);

                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("Error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
                return view;
            }

            public override void OnActivityResult(int requestCode, int resultCode, Android.Content.Intent data)
            {
                base.OnActivityResult(requestCode, resultCode, data);
                try
                {
                    // A result code of 0 is Android's cancelled result, so a dismissed picker or
                    // camera returns here without changing the dialog or the image.
                    if (resultCode == 0)
                    {

                        return;
                    }

                    switch (requestCode)
                    {

                        // A new country invalidates everything beneath it: state, city, address
                        // and postal code are cleared, and state and city are greyed out to show
                        // they must be chosen again.
                        case Constants.COUNTRYCODEIDENTITY:
                            string selectedCode = data.GetStringExtra("SelectedCountryCode");
                            string selectedCountry = data.GetStringExtra("SelectedCountryName");
                            addressDialog.FindViewById<TextView>(Resource.Id.createNotesTxt).Text = selectedCountry;
                            addressDialog.FindViewById<TextView>(Resource.Id.txtState).Text = string.Empty;
                            addressDialog.FindViewById<TextView>(Resource.Id.txtCity).Text = string.Empty;
                            addressDialog.FindViewById<TextView>(Resource.Id.txtAddress).Text = string.Empty;

                            addressDialog.FindViewById<EditText>(Resource.Id.edtState).SetTextColor(Color.Gray);
                            addressDialog.FindViewById<EditText>(Resource.Id.edtAddress).SetTextColor(Color.ParseColor("#10b48f"));
                            addressDialog.FindViewById<EditText>(Resource.Id.edtAddress).ClearFocus();

                            addressDialog.FindViewById<EditText>(Resource.Id.edtCity).SetTextColor(Color.Gray);
                            addressDialog.FindViewById<EditText>(Resource.Id.edtPostal).Text = string.Empty;
                            break;
                        // A new state clears city, address and postal code; the state field turns
                        // green and loses its error marker only when a real state came back, with
                        // the placeholder text "choose state" treated the same as an empty result.
                        case Constants.STATECODEIDENTITY:
                            TextView tvState = addressDialog.FindViewById<TextView>(Resource.Id.txtState);
                            tvState.Text = data.GetStringExtra("STATE");
                            addressDialog.FindViewById<TextView>(Resource.Id.txtCity).Text = string.Empty;
                            addressDialog.FindViewById<TextView>(Resource.Id.txtAddress).Text = string.Empty;
                            if (!string.IsNullOrEmpty(tvState.Text.ToString()) && !tvState.Text.ToString().Equals("choose state"))
                            {

                                addressDialog.FindViewById<EditText>(Resource.Id.edtState).SetTextColor(Color.ParseColor("#10b48f"));
                                addressDialog.FindViewById<EditText>(Resource.Id.edtState).SetError(null, null);
                            }
                            else
                            {
                                addressDialog.FindViewById<EditText>(Resource.Id.edtState).SetTextColor(Color.Gray);
                            }
                            addressDialog.FindViewById<EditText>(Resource.Id.edtCity).SetTextColor(Color.Gray);
                            addressDialog.FindViewById<EditText>(Resource.Id.edtPostal).Text = string.Empty;
                            break;

                        case Constants.CITYCODEIDENTITY:

                            // A chosen city clears its error marker, turns green and resets the
                            // address and postal fields that depended on the previous city.
                            addressDialog.FindViewById<TextView>(Resource.Id.txtCity).Text = data.GetStringExtra("CITY");
                            addressDialog.FindViewById<EditText>(Resource.Id.edtCity).SetError(null, null);
                            addressDialog.FindViewById<TextView>(Resource.Id.edtCity).SetTextColor(Color.ParseColor("#10b48f"));
                            addressDialog.FindViewById<TextView>(Resource.Id.txtAddress).Text = string.Empty;
                            addressDialog.FindViewById<EditText>(Resource.Id.edtPostal).Text = string.Empty;
                            break;

                        default:

                            // Any other request code is an image result, handled according to the
                            // request code that launched it.
                            string profileImage = null;
                            Bitmap bitmap = null;
                            var image = view.FindViewById<ImageView>(Resource.Id.profileImage);

                            // For request 0 the camera may return a small bitmap in the "data"
                            // extra, which is used directly; otherwise the returned URI is sent to
                            // the media scanner so the gallery indexes it, and is then passed to
                            // PerformCrop.
                            if (requestCode.Equals(0))
                            {
                                var extras = data != null ? data.Extras : null;
                                if (extras != null)
                                {
                                    bitmap = (Bitmap)extras.GetParcelable("data");
                                    if (bitmap == null)
                                    {
                                        var cameraPath = data.Data;
                                        Intent mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                                        Android.Net.Uri contentUri = cameraPath;
                                        mediaScanIntent.SetData(contentUri);
                                        profileImage = contentUri.ToString();
                                        Activity.SendBroadcast(mediaScanIntent);
                                        PerformCrop(cameraPath, string.Empty);
                                    }
                                    else
                                    {
                                        // The bitmap is stored as bytes while the view shows a
                                        // rounded copy of it.
                                        imageBytes = Utility.GetImageBytesFromBitmap(bitmap);
                                        image.SetImageBitmap(Utility.GetRoundedShape(bitmap));
                                    }
                                }
                                else if (data != null && data.Data != null)
                                {
                                    var cameraPath = data.Data;
                                    Intent mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                                    Android.Net.Uri contentUri = cameraPath;
                                    mediaScanIntent.SetData(contentUri);
                                    profileImage = contentUri.ToString();
                                    Activity.SendBroadcast(mediaScanIntent);
                                    PerformCrop(cameraPath, string.Empty);
                                }


                            }
                            else if (requestCode.Equals(0) || requestCode.Equals(1))
                            {
                                // Reached for request code 1: the image is read from the file held
                                // in Utility.CreateFilePathsForImageOrVideo, which has to be
                                // prepared before the capture is launched, and that file is also
                                // scanned into the gallery.
                                Intent mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                                Android.Net.Uri contentUri = Android.Net.Uri.FromFile(Utility.CreateFilePathsForImageOrVideo.File);
                                mediaScanIntent.SetData(contentUri);
                                Activity.SendBroadcast(mediaScanIntent);

                                profileImage = Utility.CreateFilePathsForImageOrVideo.File.ToString();
                                if (!string.IsNullOrEmpty(profileImage))
                                {

                                    bitmap = Utility.GetThumbnailBitmap(profileImage, Activity);
                                    if (bitmap == null)
                                    {
                                        image.SetBackgroundResource(Resource.Drawable.empty_photo);
                                    }
                                    else
                                    {
                                        imageBytes = Utility.GetImageBytesFromBitmap(bitmap);
                                        image.SetImageBitmap(Utility.GetRoundedShape(bitmap));
                                    }

                                    (Activity as  BaseActivity).BeginDownloadingImage(image, "file://" + profileImage, Activity, true);
                                }
                            }
                            else if (requestCode.Equals(65536) || requestCode.Equals(0) || requestCode.Equals(2))
                            {
                                // Gallery results for request codes 65536 or 2: a URI path with a
                                // file extension, such as /storage/emulated/0/DCIM/a.jpg, is used
                                // as it is, while one without, such as /external/images/media/42,
                                // is resolved to a file path by Utility.GetPathToImage.
                                var uri = data.Data;
                                profileImage = string.IsNullOrEmpty(System.IO.Path.GetExtension(data.Data.Path)) ? Utility.GetPathToImage(Activity, uri) : data.Data.Path;
                                if (!string.IsNullOrEmpty(profileImage))
                                {

                                    bitmap = Utility.GetThumbnailBitmap(profileImage, Activity);
                                    if (bitmap == null)
                                    {
                                        image.SetBackgroundResource(Resource.Drawable.empty_photo);
                                    }
                                    else
                                    {
                                        imageBytes = Utility.GetImageBytesFromBitmap(bitmap);
                                        // The plain bitmap set first is replaced straight away by
                                        // the rounded version, so the rounded image is the one
                                        // left on screen.
                                        image.SetImageBitmap(bitmap);
                                        image.SetImageBitmap(Utility.GetRoundedShape(bitmap));
                                    }
                                }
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
            /// Runs after OnCreateView and depends on view being inflated; all setup sits in one
            /// try block, so the first lookup that fails skips the rest of the wiring and
            /// PopulateUserDetails.
            /// </summary>
            public override void OnActivityCreated(Android.OS.Bundle savedInstanceState)
            {
                base.OnActivityCreated(savedInstanceState);
                try
                {
                    view.FindViewById<ImageView>(Resource.Id.txtEditAddress).SetColorFilter(Color.ParseColor("#D9195A"));
                    view.FindViewById<ImageView>(Resource.Id.txtEditPrivacy).SetColorFilter(Color.ParseColor("#D9195A"));

                    Utility.SetTypeFaceRobotoLight(Activity, view.FindViewById<TextView>(Resource.Id.chkAccount));
                    Utility.SetTypeFaceRobotoLight(Activity, view.FindViewById<TextView>(Resource.Id.txtNotGenderCheck));
                    Utility.SetTypeFaceRobotoLight(Activity, view.FindViewById<Android.Widget.EditText>(Resource.Id.txtEmail));
                    Utility.SetTypeFaceRobotoLight(Activity, view.FindViewById<TextView>(Resource.Id.txtChangePassword));
                    Utility.SetTypeFaceRobotoLight(Activity, view.FindViewById<TextView>(Resource.Id.txtClearMessageList));
                    Utility.SetTypeFaceRobotoLight(Activity, view.FindViewById<TextView>(Resource.Id.txtProfileAddress));
                    Utility.SetTypeFaceRobotoLight(Activity, view.FindViewById<TextView>(Resource.Id.txtGenderCheck));
                    Utility.SetTypeFaceRobotoLight(Activity, view.FindViewById<TextView>(Resource.Id.txtDOB));
                    Utility.SetTypeFaceRobotoLight(Activity, view.FindViewById<TextView>(Resource.Id.txtName));
                    Utility.SetTypeFaceRobotoLight(Activity, view.FindViewById<TextView>(Resource.Id.txtContactNumber));
                    Utility.SetTypeFaceRobotoLight(Activity, view.FindViewById<TextView>(Resource.Id.txtProfileName));

                    Utility.SetTypeFaceRobotoLight(Activity, view.FindViewById<Button>(Resource.Id.btnChangePassword));


                    view.FindViewById<LinearLayout>(Resource.Id.layoutDOB).Click += new EventHandler(Gender_Click);
                    view.FindViewById<ImageView>(Resource.Id.profileImage).Click += new EventHandler(File_BrowseClick);
                    view.FindViewById<ImageView>(Resource.Id.profileImage).Tag = "profile";
                    view.FindViewById<LinearLayout>(Resource.Id.edgeBottomImage).Click += new EventHandler(DOB_Click);
                    // The contact number is read-only here: tapping it only shows a toast.
                    view.FindViewById<TextView>(Resource.Id.txtContactNumber).Click += (a, c) =>
                    {
                        Toast.MakeText(Activity, "Mobile number can't editable", ToastLength.Long).Show();
                    };
                    // The address dialog is built once for each activity creation and then reused;
                    // OnActivityResult writes picker results into its fields.
                    addressDialog = new Android.App.Dialog(Activity);
                    addressDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
                    addressDialog.SetCancelable(true);
                    addressDialog.SetContentView(Resource.Layout.AddressDialog);

                    // The last known location is stored in both BaseActivity.CurrentLoc and
                    // BaseFragment.CurrentLoc so both classes see the same value; the address
                    // click handler below checks it for null before use.
                    Location _currentLocation = Utility.GetLastBestLocation(Activity);
                    BaseActivity.CurrentLoc = _currentLocation;
                    BaseFragment.CurrentLoc = _currentLocation;
                    string cityTxt = addressDialog.FindViewById<TextView>(Resource.Id.txtCity).Text;

                    view.FindViewById<ImageView>(Resource.Id.txtEditAddress).Click += new EventHandler(OpenSettingDialog);
                    view.FindViewById<ImageView>(Resource.Id.txtEditPrivacy).Click += new EventHandler(OpenSettingDialog);
                    addressDialog.FindViewById<ImageView>(Resource.Id.txtClose).SetColorFilter(Color.ParseColor("#D9195A"));

                    addressDialog.FindViewById<ImageView>(Resource.Id.txtClose).Click += (a, c) =>
                    {
                        if (addressDialog != null)
                            addressDialog.Dismiss();
                    };


                    //Getting current address of a user from the current location.
                    view.FindViewById<TextView>(Resource.Id.txtProfileAddress).Click += (a, c) =>
                    {
                        if (BaseActivity.CurrentLoc != null)
                        {
                            // Coordinates are formatted with the invariant culture so the decimal
                            // mark is always "." and the comma only separates the pair; for
                            // example, latitude 12.5 and longitude 77.25 give "12.5,77.25" even on
                            // a locale that writes 12,5.
                            GetUserCurrentAddress(CurrentLoc.Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + CurrentLoc.Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            ShowGpsOffDialog();
                        }
                    };

                    addressDialog.FindViewById<TextView>(Resource.Id.txtState).Click += new EventHandler(AddressEvent_Click);
                    addressDialog.FindViewById<TextView>(Resource.Id.txtCity).Click += new EventHandler(AddressEvent_Click);
                    addressDialog.FindViewById<TextView>(Resource.Id.createNotesTxt).Click += new EventHandler(AddressEvent_Click);
                    privacyDialog = new Android.App.Dialog(Activity);
                    privacyDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
                    privacyDialog.SetCancelable(true);
                    privacyDialog.SetContentView(Resource.Layout.PrivacyDialog);

                    // All three privacy switches report to the same Switch1_CheckedChange handler.
                    privacyDialog.FindViewById<Switch>(Resource.Id.s1).CheckedChange += new EventHandler<Android.Widget.CompoundButton.CheckedChangeEventArgs>(Switch1_CheckedChange);
                    privacyDialog.FindViewById<Switch>(Resource.Id.s2).CheckedChange += new EventHandler<Android.Widget.CompoundButton.CheckedChangeEventArgs>(Switch1_CheckedChange);
                    privacyDialog.FindViewById<Switch>(Resource.Id.s3).CheckedChange += new EventHandler<Android.Widget.CompoundButton.CheckedChangeEventArgs>(Switch1_CheckedChange);

                    // Removing the handler before adding it keeps at most one
                    // TakeCurrentAddres_Click subscription on the current-location row, even if
                    // this line runs again on the same dialog.
                    addressDialog.FindViewById<LinearLayout>(Resource.Id.layoutCurrentLoc).Click -= new EventHandler(TakeCurrentAddres_Click);
                    addressDialog.FindViewById<LinearLayout>(Resource.Id.layoutCurrentLoc).Click += new EventHandler(TakeCurrentAddres_Click);
                    // The change-password button is hidden, and the host activity's edit icon,
                    // which sits outside this fragment's layout, is tinted white and bound to
                    // UpdateUserProfile_Click.
                    view.FindViewById<Button>(Resource.Id.btnChangePassword).Visibility = ViewStates.Gone;
                    (Activity).FindViewById<ImageView>(Resource.Id.edit).Click += new EventHandler(UpdateUserProfile_Click);
                    (Activity).FindViewById<ImageView>(Resource.Id.edit).SetColorFilter(Color.White);
                    // Fields are filled only after every dialog and handler above exists.
                    PopulateUserDetails();

                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("Error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// Inside this method the name view refers to the DatePicker parameter, which hides the
            /// fragment's view field, so the DOB label is looked up through Activity. The label
            /// shows MM/dd/yy, so 2 March 1990 shows "03/02/90", while userDetails.DOB receives the
            /// date in the current culture's default format; any failure is only logged.
            /// </summary>
            public void OnDateSet(Android.Widget.DatePicker view, int year, int monthOfYear, int dayOfMonth)
            {
                try
                {
                    date = view.DateTime.Date;
                    Activity.FindViewById<TextView>(Resource.Id.txtDOB).Text = date.ToString("MM/dd/yy");
                    userDetails.DOB = date.ToString();
                }
                catch (System.Exception ex)
                {
                    Android.Util.Log.Error("ERROR", ex.Message);
                }
            }

        }
    }
}
