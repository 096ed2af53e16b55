/*
 * Runs the profile screen inside the nested ProfileFragment: it shows the saved user, lets the
 * user edit name, gender, birth date, picture and address, and sends the update to the server.
 * PopulateUserDetails reads the PERSONDATA preference into the shared userDetails field; the edit
 * handlers change the views or that object, and UpdateProfileDetails sends it on a pool thread.
 * The server's answer comes back through CreateOrUpdatePersonResponse or
 * CreateOrUpdatePersonErrorOrCloseResponse, and each of them unsubscribes both handlers before
 * doing anything else. Address capture starts from a location fix: GetUserCurrentAddress stores
 * the looked-up address in personAddressModel, and PopulateUserAddress copies it into userDetails
 * and the address dialog. Network calls run on ThreadPool threads, and UI changes from those
 * threads are posted back with RunOnUiThread, with failures sorted by exception type into toasts,
 * alerts or ExceptionHandler.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Square.Picasso;
using Android.Net;
using System.Threading;
using Android.Runtime;
using Android.App;
using Android.Util;
using Project9Android.Util;
using Project9Android.Activities;
using PCLServiceLib.Engines;
using Project9Android.Fragments;
using Project9Entities.Helpers;
using Project9Entities.Entities;
using Project9Entities.Exceptions;
using System.Collections.Generic;
using Android;
using Android.Provider;
using Android.Graphics;
using PCLServiceLib;

namespace Project9Android.Fragments
{
    public partial class HomeFragment : BaseFragment
    {             
        public partial class ProfileFragment : BaseFragment ,DatePickerDialog.IOnDateSetListener
        {
            #region Private Methods..
           
            /// <summary>
            /// Turns a "lat,lng" string, as built by OpenSettingDialog, into an address and shows
            /// it. The lookup runs on a pool thread and its result is kept in the
            /// personAddressModel field, which PopulateUserAddress reads afterwards.
            /// </summary>
            private void GetUserCurrentAddress(string latlang)
            {
                try
                {
                    // The progress dialog stays up while the pool thread works, and each branch
                    // below dismisses it on the UI thread.
                    Utility.ShowProgressDialogWithOutHeader(this.Activity, "Locating your address...", "");

                    ThreadPool.QueueUserWorkItem((t) =>
                    {
                        try
                        {
                            // Blocking network call, which is why it runs off the UI thread; a
                            // null result means no address was found and is handled below without
                            // an exception.
                            personAddressModel = CommunicationEngine.GetAddressFromLatLng(latlang);
                            // Views and dialogs may only be touched on the UI thread, so the
                            // outcome is marshalled back here.
                            this.Activity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    if (personAddressModel != null)
                                    {
                                        // Only the progress message is replaced here.
                                        // PopulateUserAddress dismisses it once the fields are
                                        // filled, and the dismiss after the if/else covers the
                                        // path where no address was returned.
                                        Utility.ShowProgressDialogWithOutHeader(this.Activity, "Populating your address...", "");
                                        // Called before PopulateUserAddress because that method
                                        // writes the looked-up values into fields it finds through
                                        // addressDialog.
                                        OpenAddressDialog();
                                        PopulateUserAddress();
                                    }
                                    else
                                    {                             
                                        Toast.MakeText(this.Activity, "Unable to get your location try again..", ToastLength.Long).Show();                                            
                                    }
                                    Utility.DismissProgressDialogWithOutHeader();
                                }
                                catch (Exception ex)
                                {
                                    Log.Error("ERROR::", ex.Message);                                    
                                    Utility.DismissProgressDialogWithOutHeader();
                                }
                            });
                        }
                        catch (Project9Entities.Exceptions.NoDataFoundException ex)
                        {
                            // The pool thread cannot show UI, so the alert is built on the UI
                            // thread. Either button (ok or retry) only dismisses it, so the user
                            // has to start the lookup again themselves.
                            this.Activity.RunOnUiThread(() =>
                            {                                
                                Utility.DismissProgressDialogWithOutHeader();
                                var dialog = new Alert(this.Activity, AlertType.INFO, string.Empty, ex.Message, "ok", "retry", true);
                                dialog.Click += (o, e) =>
                                {
                                    var result = (AlertResult)o;
                                    if (result == AlertResult.BTN_ONE)
                                    {
                                        dialog.Dismiss();
                                        return;
                                    }
                                    else
                                    {
                                        dialog.Dismiss();
                                        return;
                                    }
                                };
                            });
                        }
                        catch (InternalCommunicationException ex)
                        {
                            this.Activity.RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                // The exception is passed to the shared handler first; the alert
                                // with the server's message is shown after that.
                                ExceptionHandler.Instance.HandleException(ex, this.Activity);
                                Alert dialog;
                                dialog = new Alert(this.Activity, AlertType.ERROR, string.Empty, ex.Message, "ok", "retry", true);
                                dialog.Click += (o, e) =>
                                {
                                    var result = (AlertResult)o;
                                    if (result == AlertResult.BTN_ONE)
                                    {
                                        dialog.Dismiss();
                                        return;
                                    }
                                    else
                                    {
                                        dialog.Dismiss();
                                        return;
                                    }
                                };                               
                            });

                        }
                        catch (ConnectivityException ex)
                        {
                            this.Activity.RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                Log.Error("ConnectivityException ERORR::", ex.Message);                                
                                // Connectivity failures get no local alert here; showing anything
                                // to the user is left to ExceptionHandler.
                                ExceptionHandler.Instance.HandleException(ex, this.Activity);
                            });
                        }
                        catch (Exception ex)
                        {
                            this.Activity.RunOnUiThread(() =>
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                ExceptionHandler.Instance.HandleException(ex, this.Activity);
                            });
                        }                        
                    });
                }
                catch (Exception ex)
                {
                    // Only failures while showing the dialog or queuing the work land here. Errors
                    // inside the pool thread are caught by the inner handlers, because an
                    // exception thrown on a ThreadPool thread would not return to this frame.
                    Utility.DismissProgressDialogWithOutHeader();
                }
            }

            /// <summary>
            /// Fills the profile views from the user saved as JSON under the PERSONDATA preference
            /// and sets the userDetails field that UpdateProfileDetails and PopulateUserAddress use
            /// later. If the preference is empty, nothing changes and userDetails keeps whatever
            /// value it had before.
            /// </summary>
            public void PopulateUserDetails()
            {
                try
                {
                    if (!string.IsNullOrEmpty(Utility.GetUserPreference("PERSONDATA")))
                    {                      
                        // The preference is read a second time instead of reusing the value
                        // checked above. Both reads use the same key, so they return the same JSON
                        // unless it is written in between.
                        userDetails = JsonConvert.DeserializeObject<ISCUser>(Utility.GetUserPreference("PERSONDATA"));                        
                        view.FindViewById<TextView>(Resource.Id.txt_personName).Text = userDetails.Name;
                        view.FindViewById<EditText>(Resource.Id.txt_email).Text = userDetails.Email;
                        string dateOfBirth = !string.IsNullOrEmpty(userDetails.DOB) ? userDetails.DOB : string.Empty;
                        // The joined address is shown if any one of the five parts is non-empty,
                        // and missing parts just leave gaps. For example, Address "A", City "B",
                        // State "", Country "C", PinCode "" gives "A\nB,,\nC-". Only when all five
                        // are empty does the prompt text appear.
                        view.FindViewById<TextView>(Resource.Id.txt_address).Text = (!string.IsNullOrEmpty(userDetails.Address) 
                            || !string.IsNullOrEmpty(userDetails.City) 
                            || !string.IsNullOrEmpty(userDetails.State) 
                            || !string.IsNullOrEmpty(userDetails.Country) 
                            || !string.IsNullOrEmpty(userDetails.PinCode)) 
                            ? userDetails.Address + "\n" 
                            + userDetails.City 
                            + "," + userDetails.State 
                            + ",\n" + userDetails.Country 
                            + "-" + userDetails.PinCode 
                            : "Couldn't not revice your location, please provide your address"; 
                        // DOB is stored as a string and is shown re-formatted as day/month/year;
                        // an empty DOB leaves the field blank and skips the conversion.
                        view.FindViewById<TextView>(Resource.Id.txt_dob).Text = !string.IsNullOrEmpty(dateOfBirth) 
                            ? Utility.ConvertStringToDate(dateOfBirth).ToString("dd/MM/yyyy") 
                            : string.Empty;
                        // An empty stored gender is shown as "Male". That text is what
                        // UpdateProfileDetails reads back and sends, so saving without touching
                        // gender stores "Male".
                        view.FindViewById<TextView>(Resource.Id.txt_gender).Text = string.IsNullOrEmpty(userDetails.Gender) ? "Male" : userDetails.Gender;
                        view.FindViewById<TextView>(Resource.Id.txt_mobilenumber).Text = userDetails.MobileNumber;
                        //Image Population
                        var personProfileImageView = Activity.FindViewById<ImageView>(Resource.Id.img_personProfile);
                        // With a stored ImageURL, the image is loaded from the CDN root plus that
                        // relative path. Without one, a path is built from the UserUniqueId
                        // preference, e.g. id "42" gives IMAGECDNPATH +
                        // "Images/ProfileImages/42_BigImage.jpg".
                        string imgUrl = !string.IsNullOrEmpty(userDetails.ImageURL) ? LibraryConstants.IMAGECDNPATH + userDetails.ImageURL : LibraryConstants.IMAGECDNPATH + "Images/ProfileImages/" + Utility.GetUserPreference("UserUniqueId") + "_BigImage.jpg";                        
                        ((BaseActivity)Activity).BeginDownloadingImage(personProfileImageView, imgUrl, Activity, true, "H", null);
                       
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while filling the views, including invalid JSON or an
                    // unparseable DOB, is logged and passed to ExceptionHandler. Views set before
                    // the failure keep their new values.
                    Log.Error("Error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            /// <summary>
            /// Copies the edited fields into userDetails, checks that name and email are present,
            /// then sends the update on a pool thread. userDetails must already be set by
            /// PopulateUserDetails, or the assignments below throw.
            /// </summary>
            private void UpdateProfileDetails()
            {
                try
                {
                    // PeopleData points at userDetails, so the field edits below are made on the
                    // object that backs this screen. Address fields aren't overwritten here, so
                    // values set by PopulateUserAddress go out with the update.
                    var submissionHelper = new PeopleHelperModel();
                    submissionHelper.PeopleData = userDetails;
                    submissionHelper.PeopleData.Name = view.FindViewById<EditText>(Resource.Id.txt_personName).Text;
                    submissionHelper.PeopleData.Email = view.FindViewById<TextView>(Resource.Id.txt_email).Text;                    
                    submissionHelper.PeopleData.DOB = userDetails.DOB;
                    submissionHelper.PeopleData.Gender = view.FindViewById<TextView>(Resource.Id.txt_gender).Text;
                    submissionHelper.PeopleData.MobileNumber = view.FindViewById<TextView>(Resource.Id.txt_mobilenumber).Text;
                    // imageBytes is sent as it is; when no new picture was chosen, whatever the
                    // field holds is what goes out.
                    submissionHelper.ImageBinaries = imageBytes;
                
                    //Validation..             
                    if (string.IsNullOrEmpty(submissionHelper.PeopleData.Name))
                    {                        
                        // The error icon and focus go to the name field, and the device vibrates.
                        // The return means nothing is sent, and no progress dialog has been shown
                        // yet, so none needs dismissing.
                        Activity.FindViewById<EditText>(Resource.Id.txt_personName).SetError("please enter name", Resources.GetDrawable(Android.Resource.Drawable.StatNotifyError));
                        Activity.FindViewById<EditText>(Resource.Id.txt_personName).RequestFocus();
                        Utility.VibrateMe(Activity);
                        return;
                    }
                    else if (string.IsNullOrEmpty(submissionHelper.PeopleData.Email))
                    {                        
                        // Email is checked only after name, so when both are empty only the name
                        // error is shown.
                        Activity.FindViewById<TextView>(Resource.Id.txt_email).SetError("please enter email", Resources.GetDrawable(Android.Resource.Drawable.StatNotifyError));
                        Activity.FindViewById<TextView>(Resource.Id.txt_email).RequestFocus();
                        Utility.VibrateMe(Activity);
                        return;
                    }                
                    else
                    {                        
                        //Call the  function to create or update person..
                        Utility.ShowProgressDialogWithOutHeader(Activity, "loading..", "");
                        // CreateOrUpdateProfile does its network work on a pool thread. The
                        // progress dialog shown just before it is dismissed by the response
                        // handlers, which run on the UI thread.
                        System.Threading.ThreadPool.QueueUserWorkItem(c => CreateOrUpdateProfile(submissionHelper));                        
                    }

                }
                catch (Exception ex)
                {
                    Utility.DismissProgressDialogWithOutHeader();
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            /// <summary>
            /// Handler for an error or a closed main connection while an update is pending. It
            /// unsubscribes itself and the success handler, so later connection events don't act on
            /// this request; another submission has to subscribe again.
            /// </summary>
            public void CreateOrUpdatePersonErrorOrCloseResponse(ErrorType type)
            {
                try
                {
                    VALSAVANSocketManager.OnCreateOrUpdatePersonResponse -= CreateOrUpdatePersonResponse;
                    Utility.MainConnection.OnErrorOrCloseResponse -= CreateOrUpdatePersonErrorOrCloseResponse;

                    // The event can be raised off the UI thread, so the toast is posted to it.
                    this.Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            Toast.MakeText(this.Activity, "Something went wrong unable to update your profile. Please try again later.", ToastLength.Long).Show();                      

                        }
                        catch (Exception ex)
                        {
                            // Already on the UI thread here; the nested RunOnUiThread only queues
                            // the error handling to run after the current callback finishes.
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
            /// Handler for the server's reply to a create-or-update. It unsubscribes both handlers
            /// first, so a single request gets a single response. A server-side error comes back as
            /// serverEx and is rethrown so the typed catch blocks below pick the message.
            /// </summary>
            public void CreateOrUpdatePersonResponse(Exception serverEx, ISCUser responseData, Project9Entities.Entities.Message e)
            {
                try
                {
                    VALSAVANSocketManager.OnCreateOrUpdatePersonResponse -= CreateOrUpdatePersonResponse;
                    Utility.MainConnection.OnErrorOrCloseResponse -= CreateOrUpdatePersonErrorOrCloseResponse;
                    // Rethrowing here sends the server's error through the same catch chain as
                    // local failures. In that case the success block below never runs, so the
                    // preferences keep their old values.
                    if (serverEx != null)
                        throw serverEx;

                    this.Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            if (responseData != null)
                            {
                                Toast.MakeText(this.Activity, "Succesfully updated.", ToastLength.Long).Show();
                                // The reply replaces the saved user, so the next
                                // PopulateUserDetails shows what the server accepted. The image
                                // URL is also stored separately under CURRENTPERSONIMAGE.
                                Utility.SetUserPreferences("PERSONDATA", JsonConvert.SerializeObject(responseData));
                                Utility.SetUserPreferences("CURRENTPERSONIMAGE", responseData.ImageURL);                               
                            }
                            else
                            {
                                // A null reply with no error counts as a failed update, and
                                // nothing is written to preferences.
                                Toast.MakeText(this.Activity, "Unable to update your profile. Please try again later.", ToastLength.Long).Show();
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
                    });
                }
                catch (BadRequestException ex)
                {
                    // The catch blocks run on the thread that raised the response, so every one of
                    // them moves its UI work onto the UI thread and dismisses the progress dialog
                    // from UpdateProfileDetails.
                    this.Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Toast.MakeText(this.Activity, "Bad/Invalid request to server, please check all the parameters.", ToastLength.Long).Show();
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
                    // Fallback for any exception not matched above. It also shows the global error
                    // screen, which the typed cases don't do, except where they call their own
                    // Show* helpers.
                    this.Activity.RunOnUiThread(() =>
                    {
                        ExceptionHandler.Instance.HandleException(ex, this.Activity);
                        Utility.DismissProgressDialogWithOutHeader();
                        Utility.ShowGlobalException(this.Activity);
                    });
                }
            }
           
            /// <summary>
            /// Copies personAddressModel into userDetails and into the address views and dialog
            /// fields. It expects personAddressModel to be non-null and addressDialog to exist, as
            /// GetUserCurrentAddress ensures before calling it. If it fails part way, the exception
            /// is swallowed after the progress dialog is dismissed.
            /// </summary>
            private void PopulateUserAddress()
            {
                try
                {
                    if (userDetails != null)
                    {
                        //Assigning values to user details..
                        userDetails.City = personAddressModel.City;
                        // Writing into userDetails, not only into the views, is what lets
                        // UpdateProfileDetails send the looked-up address, since the object it
                        // sends is userDetails itself.
                        userDetails.Address = personAddressModel.Address;
                        userDetails.State = personAddressModel.State;
                        userDetails.Country = personAddressModel.Country;
                        userDetails.PinCode = personAddressModel.PinCode;
                        // Same format as PopulateUserDetails, but shown without checking whether
                        // the parts are empty.
                        view.FindViewById<TextView>(Resource.Id.txt_address).Text = personAddressModel.Address + "\n"
                        + personAddressModel.City + "," + personAddressModel.State + ",\n"
                        + personAddressModel.Country + "-" + personAddressModel.PinCode;
                        //Assigning to address fields..
                        addressDialog.FindViewById<EditText>(Resource.Id.txt_postalcode).Text = personAddressModel.PinCode;
                        addressDialog.FindViewById<TextView>(Resource.Id.txt_country).Text = personAddressModel.Country;
                        addressDialog.FindViewById<EditText>(Resource.Id.txt_street).Text = personAddressModel.Address;
                        addressDialog.FindViewById<TextView>(Resource.Id.txt_state).Text = personAddressModel.State;
                        addressDialog.FindViewById<TextView>(Resource.Id.txt_city).Text = personAddressModel.City;
                        // The state and city fields get the highlight colour only when a value was
                        // found. userDetails.City was just copied from personAddressModel, so both
                        // checks test the fetched address.
                        if (!string.IsNullOrEmpty(personAddressModel.State))
                            addressDialog.FindViewById<EditText>(Resource.Id.edt_state).SetTextColor(Color.ParseColor("#028A05"));
                        if (!string.IsNullOrEmpty(userDetails.City))
                            addressDialog.FindViewById<EditText>(Resource.Id.edt_city).SetTextColor(Color.ParseColor("#028A05"));
                    }
                    else
                    {
                        // Without a loaded user there is nowhere to store the address, so only the
                        // prompt text is shown.
                        view.FindViewById<TextView>(Resource.Id.txt_address).Text = "Couldn't not revice your location, please provide your address";
                    }
                    // Ends the "Populating your address..." progress shown by
                    // GetUserCurrentAddress.
                    Utility.DismissProgressDialogWithOutHeader();

                }
                catch (Exception ex)
                {
                    Utility.DismissProgressDialogWithOutHeader();
                }
                
            }

            /// <summary>
            /// Save button handler; it only forwards to UpdateProfileDetails, which does its own
            /// validation and error handling.
            /// </summary>
            private void UpdateUserProfile_Click(object sender, EventArgs e)
            {
                try
                {
                    UpdateProfileDetails();
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }
            
            /// <summary>
            /// Shown when no location fix is available. "turn on GPS" opens the system location
            /// settings, using request code 1 for the activity result, and records LOCATION as
            /// "true". "retry" asks for the last best location again and shows this dialog again
            /// while it is still null. If a fix already exists, only a toast is shown.
            /// </summary>
            private void ShowGpsOffDialog()
            {
                try
                {                    
                    if (BaseActivity.CurrentLoc == null)
                    {
                        Alert dialog = null;
                        dialog = new Alert(this.Activity, AlertType.INFO, string.Empty, "Couldn't retrieve GPS locaton. Trouble in acquiring the location from GPS service..!", "turn on GPS", "retry", true);
                        dialog.Click += (o, e) =>
                        {
                            var result = (AlertResult)o;
                            if (result == AlertResult.BTN_ONE)
                            {                                
                                this.StartActivityForResult(new Intent(Android.Provider.Settings.ActionLocationSourceSettings), 1);
                                Utility.SetUserPreference("LOCATION", "true");
                                dialog.Dismiss();
                            }
                            else
                            {                                
                                // Both the shared BaseActivity location and this fragment's
                                // CurrentLoc are updated, because OpenSettingDialog builds the
                                // lat/lng string from the fragment's copy.
                                BaseActivity.CurrentLoc = Utility.GetLastBestLocation(this.Activity);
                                CurrentLoc = BaseActivity.CurrentLoc;
                                if (BaseActivity.CurrentLoc == null)
                                {
                                    // Called recursively from the click handler, so each failed
                                    // retry shows a new dialog. The current one is dismissed just
                                    // after, and no attempt limit is applied.
                                    ShowGpsOffDialog();
                                }

                                dialog.Dismiss();
                            }
                        };
                    }
                    else
                    {
                        Toast.MakeText(Activity, "Your address already captured", ToastLength.Long).Show();
                    }

                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            /// <summary>
            /// Opens a date picker set to today with this fragment as the IOnDateSetListener; the
            /// "DOB" argument is passed to the picker fragment along with the listener.
            /// </summary>
            private void DOB_Click(object sender, EventArgs e)
            {
                try
                { 
                    Android.Support.V4.App.FragmentManager fm = Activity.SupportFragmentManager;
                    BaseFragment.DatePickerDialogFragment dialog = new BaseFragment.DatePickerDialogFragment(Activity, DateTime.Now, this, "DOB");
                    dialog.Show(fm, "date");
                }
                catch (Exception ex)
                {
                    Log.Error("Error" , ex.Message);
                }                
            }

            private void File_BrowseClick(object sender, EventArgs e)
            {
                try
                {
                    // A null argument is passed straight to SelectProfilePicture; any exception it
                    // throws is only logged at debug level.
                    SelectProfilePicture(null);
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Debug("YUVA KERATALU", ex.Message);
                }
            }

            /// <summary>
            /// Builds the gender chooser from the MaleOrFemaleDialog layout. Both tabs go to
            /// MaleOrFemaleSelect_Click with this dialog so the handler can restyle and close it.
            /// The tab matching the current isMale value is highlighted before the dialog is shown.
            /// </summary>
            private void Gender_Click(object sender , EventArgs e)
            {
                try
                {
                    var genderDialog = new Android.App.Dialog(Activity, 16973939);
                    genderDialog.RequestWindowFeature(1);
                    genderDialog.SetCanceledOnTouchOutside(true);
                    genderDialog.SetContentView(Resource.Layout.MaleOrFemaleDialog);
                    // The dialog is passed in through a lambda because the click handler has to
                    // dismiss this particular dialog.
                    genderDialog.FindViewById(Resource.Id.transparentTab1).Click += (sender1 , tab) => { MaleOrFemaleSelect_Click(sender1, tab , genderDialog); };
                    genderDialog.FindViewById(Resource.Id.transparentTab2).Click += (sender1, tab) => { MaleOrFemaleSelect_Click(sender1, tab , genderDialog ); };
                    // isMale false highlights the second tab's parent and true the first.
                    // MaleOrFemaleSelect_Click keeps isMale in step with the user's last choice.
                    if (!isMale)
                    {
                        genderDialog.FindViewById(Resource.Id.transparentTab2).RequestLayout();                        
                        (genderDialog.FindViewById(Resource.Id.transparentTab2).Parent as View).SetBackgroundResource(Resource.Drawable.maleSelectDesign);
                    }
                    else
                    {
                        genderDialog.FindViewById(Resource.Id.transparentTab1).RequestLayout();
                        (genderDialog.FindViewById(Resource.Id.transparentTab1).Parent as View).SetBackgroundResource(Resource.Drawable.maleMaleSelectdesign);
                    }
                    // Without WrapContent the dialog would take the window's default size instead
                    // of the size of its content.
                    genderDialog.Window.SetLayout(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                    genderDialog.Show();
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                }
            }

            /// <summary>
            /// Applies a gender choice from the tapped tab's Tag. Only the exact tag "FEMALE"
            /// selects female; any other tag, whatever its case, counts as male. The lower-case
            /// text written to txt_gender is what UpdateProfileDetails sends.
            /// </summary>
            private void MaleOrFemaleSelect_Click(object sender , EventArgs e , Android.App.Dialog genderDialog)
            {
                try
                {
                    var tag = (sender as View).Tag.ToString(); 
                    var selectedLayout = (View)(sender as View).Parent;
                    if (tag == "FEMALE")
                    {
                        selectedLayout.SetBackgroundResource(Resource.Drawable.maleSelectDesign);
                        Activity.FindViewById<TextView>(Resource.Id.txt_gender).Text = "female";
                        (genderDialog.FindViewById(Resource.Id.transparentTab2).Parent as View).SetBackgroundResource(Resource.Drawable.maleSelectDesign);
                        genderDialog.FindViewById(Resource.Id.transparentTab2).RequestLayout();
                        // Stored so that the next Gender_Click highlights this choice.
                        isMale = false;
                    }
                    else
                    {
                        selectedLayout.SetBackgroundResource(Resource.Drawable.maleMaleSelectdesign);
                        Activity.FindViewById<TextView>(Resource.Id.txt_gender).Text = "male";
                        (genderDialog.FindViewById(Resource.Id.transparentTab1).Parent as View).SetBackgroundResource(Resource.Drawable.maleMaleSelectdesign);
                        isMale = true;
                        genderDialog.FindViewById(Resource.Id.transparentTab1).RequestLayout();
                    }
                    selectedLayout.RequestLayout();
                    // Closes the chooser after a pick; the IsShowing check avoids dismissing a
                    // dialog that is no longer on screen.
                    if (genderDialog.IsShowing)
                        genderDialog.Dismiss();
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    Log.Debug("YUVA KERATALU", ex.Message);
                }
            }
                    
            /// <summary>
            /// Handles taps on the address dialog's country, state and city fields, told apart by
            /// the view's upper-cased Tag. Each one opens a picker activity whose result comes back
            /// through its own request code. Without a network, the throw below skips all of them
            /// and only a toast is shown.
            /// </summary>
            private void AddressEvent_Click(object sender, EventArgs e)
            {
                try
                {
                    if (!Utility.ISNETWORKAVAILABLE)
                        throw new ConnectivityException("Check your wifi or cellular data connection and retry ...!");

                    var selectedTextView = sender as TextView;
                    // Upper-casing lets tags like "City" or "city" match the cases below; a tag
                    // that matches none does nothing.
                    var tag = selectedTextView.Tag.ToString().ToUpper();
                    switch (tag)
                    {
                        case "COUNTRY":
                             var intent = new Intent(Activity , typeof(CountryActivity));
                             // The current country text is passed along as SelectedCountryName.
                             intent.PutExtra("SelectedCountryName" , addressDialog.FindViewById<TextView>(Resource.Id.txt_country).Text);
                             StartActivityForResult(intent, Constants.COUNTRYCODEIDENTITY);
                            break;
                        case "STATE":                            
                            var statesIntent = new Intent(Activity, typeof(StatesActivity));
                            // The states list is always requested for country code "IN", whatever
                            // country is shown in the dialog.
                            statesIntent.PutExtra("COUNTRY", "IN");                            
                            StartActivityForResult(statesIntent, Constants.STATECODEIDENTITY);
                            break;
                        case "CITY":
                            var selectedState = addressDialog.FindViewById<TextView>(Resource.Id.txtState).Text;
                            // "choose state" is treated the same as an empty state, and in either
                            // case the city list is not opened. The error goes on edtState, which
                            // is also turned red and focused.
                            if (string.IsNullOrEmpty(selectedState) || selectedState.Equals("choose state"))
                            {                                
                                addressDialog.FindViewById<EditText>(Resource.Id.edtState).SetError("please select state.", Resources.GetDrawable(Android.Resource.Drawable.StatNotifyError));
                                addressDialog.FindViewById<EditText>(Resource.Id.edtState).RequestFocus();
                                addressDialog.FindViewById<EditText>(Resource.Id.edtState).SetTextColor(Color.Red);                                
                            }
                            else
                            {                                
                                //Assing to constants..
                                var countryCode = "IN";
                                // Declared outside the lambdas so the pool thread can assign the
                                // list and the UI-thread callback can read it.
                                List<GeoState> stateModels = null;

                                if (stateModels == null || stateModels.Count == 0)
                                {
                                    System.Threading.ThreadPool.QueueUserWorkItem((t) =>
                                    {
                                        try
                                        {
                                            //Default country is India..
                                            stateModels = Utility.GetStatesOfCountry(this.Activity, countryCode);
                                            this.Activity.RunOnUiThread(() =>
                                            {
                                                try
                                                {
                                                    Utility.DismissProgressDialogWithOutHeader();
                                                    // The state code is found by exact, case-sensitive
                                                    // name match. If no name matches, Find returns null,
                                                    // the StateCode access throws, and the catch below
                                                    // only logs it, so no city picker opens.
                                                    var selectedStateCode = stateModels.Find(m => m.StateName.Equals(selectedState)).StateCode;
                                                    var cityIntent = new Intent(Activity, typeof(CityActivity));                                                   
                                                    cityIntent.PutExtra("COUNTRY", countryCode);
                                                    cityIntent.PutExtra("STATECODE", selectedStateCode);
                                                    StartActivityForResult(cityIntent, Constants.CITYCODEIDENTITY);
                                                }
                                                catch (Exception ex)
                                                {
                                                    Log.Error("ERROR::", ex.Message);                                                   
                                                }
                                            });
                                        }
                                        catch (ConnectivityException ex)
                                        {
                                            this.Activity.RunOnUiThread(() =>
                                            {
                                                Alert dialog = null;
                                                Utility.DismissProgressDialogWithOutHeader();
                                                // The first button opens the system wireless
                                                // settings and leaves this alert open; "retry" only
                                                // dismisses it, and the user has to tap the city
                                                // field again.
                                                dialog = new Alert(this.Activity, AlertType.ERROR, string.Empty, ex.Message, "go to settings", "retry", true);
                                                dialog.Click += (o, e1) =>
                                                {
                                                    var result = (AlertResult)o;
                                                    if (result == AlertResult.BTN_ONE)
                                                    {
                                                        Activity.StartActivity(new Intent(global::Android.Provider.Settings.ActionWirelessSettings));
                                                        return;
                                                    }
                                                    else
                                                    {
                                                        dialog.Dismiss();
                                                        return;
                                                    }
                                                };
                                            });
                                        }
                                        catch (Exception ex)
                                        {
                                            Log.Error("ERROR::", ex.Message);
                                            ExceptionHandler.Instance.HandleException(ex, this.Activity);
                                        }
                                    });
                                }
                                else
                                {
                                    var selectedStateCode = stateModels.Find(m => m.StateName.Equals(selectedState)).StateCode;
                                    var cityIntent = new Intent(Activity, typeof(CityActivity));
                                    cityIntent.PutExtra("COUNTRY", countryCode);
                                    cityIntent.PutExtra("STATECODE", selectedStateCode);
                                    StartActivityForResult(cityIntent, Constants.CITYCODEIDENTITY);
                                }
                            }
                            break;
                    }
                }
                catch (ConnectivityException ex)
                {
                    Log.Error("ConnectivityException ERORR::", ex.Message);
                    // Posted through RunOnUiThread even though a click handler is already on the
                    // UI thread, so the toast and dismiss run after the current event finishes.
                    this.Activity.RunOnUiThread(() =>
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Toast.MakeText(this.Activity, ex.Message, ToastLength.Long).Show();
                    });
                }
                catch (Exception ex)
                {
                    Log.Error("ERROR" , ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, this.Activity);
                }
            }

            /// <summary>
            /// Settings-icon handler that branches on the ImageView's lower-cased Tag. "myaddress"
            /// looks up the address from the current fix or asks for GPS; the privacy and
            /// preferences tags open their dialogs, and any other tag is ignored.
            /// </summary>
            private void OpenSettingDialog(object sender , EventArgs e)
            {
                try
                {
                    var tag = (sender as ImageView).Tag.ToString(); 
                    Utility.VibrateMe(this.Activity);                    
                    switch (tag.ToLower())
                    {       
                        case "myaddress":
                            // Coordinates are formatted with the invariant culture so the decimal
                            // separator is always '.', regardless of device locale; e.g. 12.5 and
                            // 77.25 give "12.5,77.25", which keeps the comma free to split the
                            // pair.
                            if (BaseActivity.CurrentLoc != null)
                                GetUserCurrentAddress(CurrentLoc.Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + CurrentLoc.Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture));                                                                                  
                            else
                                ShowGpsOffDialog();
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
                    Log.Error("Error" , ex.Message);
                }                
            }

            /// <summary>
            /// Same tag routing as OpenSettingDialog, but for LinearLayout senders. Here
            /// "myaddress" opens the address dialog directly, without a location lookup, so the
            /// fields keep whatever they already hold.
            /// </summary>
            private void OpenSearchSettingDialog(object sender, EventArgs e)
            {
                try
                {
                    var tag = (sender as LinearLayout).Tag.ToString();
                    Utility.VibrateMe(this.Activity);
                    switch (tag.ToLower())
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

            #endregion

        }

    }
}
