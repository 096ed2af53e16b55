/*
 * Collects a mobile number and a name, checks them, and asks the server to send a one-time code
 * before handing off to OTPActivity. OnCreate builds a full-screen form and pre-fills the number
 * when the telephony service reports one. It wires both the login button and the keyboard's Done
 * action to VerifyUserLoginCredentials. That method validates on the UI thread, shows a progress
 * dialog, runs CommunicationEngine.SendOTP on a thread-pool thread and posts the outcome back with
 * RunOnUiThread. On success it stores the number, the email and a screen marker in user
 * preferences, starts OTPActivity and finishes itself.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Project9Android.Util;
using PCLServiceLib;
using PCLServiceLib.Engines;
using System.Threading;
using Newtonsoft.Json;
using Project9Entities.OperationalEntities;
using Project9Entities.Entities;
using Project9Entities;
using Android.Graphics;
using Android.Telephony;
using Android.Views.InputMethods;
using Android.Util;
using Project9Android.Fragments;

namespace Project9Android.Activities
{
    [Activity(Label = "LoginActivity", Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class LoginActivity : Activity
    {
        // hides an Android keyboard
        public override bool OnTouchEvent(MotionEvent e)
        {
            try
            {
                var inputMethodManager = (InputMethodManager)GetSystemService(Context.InputMethodService);
                inputMethodManager.HideSoftInputFromWindow(CurrentFocus.WindowToken, 0);
            }
            catch (Exception e1)
            {
                Log.Error("KEYBOARD", e1.Message);
                ExceptionHandler.Instance.HandleException(e1, this);
            }

            return true;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.Login);
                View decorView = Window.DecorView;
                // Stores this activity in the static BaseFragment.CurrentActivity, which is shared
                // state other code can read. It is set before the rest of the setup, so it still
                // holds if a later step throws.
                BaseFragment.CurrentActivity = this;
                // Puts the system bars into low-profile mode, and the next statement hides the
                // status bar, so the form fills the screen.
                decorView.SystemUiVisibility = (StatusBarVisibility)Android.Views.SystemUiFlags.LowProfile;
                this.Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
                Utility.SetTypeFacePoppinsLight(this, FindViewById<EditText>(Resource.Id.editTextMobileNumber), TypefaceStyle.Normal);
                Utility.SetTypeFacePoppinsLight(this, FindViewById<EditText>(Resource.Id.editTextName), TypefaceStyle.Normal);
                Utility.SetTypeFacePoppinsLight(this, FindViewById<Button>(Resource.Id.buttonLogin), TypefaceStyle.Normal);

                TelephonyManager mTelephonyMgr;
                mTelephonyMgr = (TelephonyManager)GetSystemService(Context.TelephonyService);
                // Line1Number is whatever number the SIM or carrier reports and may be null or
                // empty. In that case nothing is pre-filled and the user types the number.
                string lineNumber = mTelephonyMgr.Line1Number;
                string countryCode = mTelephonyMgr.NetworkOperator;
                if (!string.IsNullOrEmpty(lineNumber))
                {
                    // Only a string that contains "+" and has at least 13 characters is cut: the
                    // first three characters are dropped and the next ten are kept. For example,
                    // "+123456789012" becomes "3456789012". Shorter strings, and strings without
                    // "+", are used unchanged.
                    if (lineNumber.Contains("+") && lineNumber.Length >= 13)
                    {
                        lineNumber = lineNumber.Substring(3, 10);
                    }

                    FindViewById<EditText>(Resource.Id.editTextMobileNumber).Text = lineNumber;
                    // Gives a vibration cue once the number field has been filled from the device.
                    Utility.VibrateMe(this);
                }

                // The button and the Done key both call the same method, so validation and sending
                // are defined in one place.
                FindViewById<Button>(Resource.Id.buttonLogin).Click += (s, ev) =>
                {
                    VerifyUserLoginCredentials();
                };

                EditText mobileNumberEdit = FindViewById<EditText>(Resource.Id.editTextMobileNumber);
                // Only the mobile number field gets the Done handler. The name field has none.
                mobileNumberEdit.EditorAction += EditDone_EditorAction;
            }
            catch (Exception ex)
            {
                Log.Error("error", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        void OpenYoutubeInWeb()
        {
            try
            {
                Intent intent = new Intent(Intent.Action, Android.Net.Uri.Parse("https://www.youtube.com/watch?v=S_IvkTW-QoE"));
                intent.SetFlags(ActivityFlags.NewTask);
                StartActivity(intent);
            }
            catch (Exception ex)
            {
                Log.Error("error", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        void EditDone_EditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            try
            {
                // Other editor actions are left unhandled so their default behaviour still runs.
                // Only Done is marked handled, after verification has started.
                e.Handled = false;
                if (e.ActionId == ImeAction.Done)
                {
                    VerifyUserLoginCredentials();
                    e.Handled = true;
                }
            }
            catch (Exception exe)
            {
                Log.Error("ERROR", exe.Message);
                ExceptionHandler.Instance.HandleException(exe, this);
            }
        }

        /// <summary>
        /// Runs its checks in a fixed order and stops at the first failure: no network, empty
        /// number, a number rejected by Utility.ValidateMobileNumber, a number shorter than 10
        /// characters, then an empty name. Each field failure sets an error icon on that field,
        /// focuses it and vibrates. The server is contacted only when every check passes.
        /// </summary>
        void VerifyUserLoginCredentials()
        {
            try
            {
                // Checked first, so when offline the no-network dialog is the only feedback and no
                // field errors are shown.
                if (!Utility.ISNETWORKAVAILABLE)
                {
                    Utility.ShowNoNetWorkDialog(this);
                    return;
                }
                // The number is trimmed before every check and before sending. The name is used
                // exactly as typed, and only an empty name is rejected below.
                string mobileNumber = FindViewById<EditText>(Resource.Id.editTextMobileNumber).Text.Trim();
                string userName = FindViewById<EditText>(Resource.Id.editTextName).Text;

                if (string.IsNullOrEmpty(mobileNumber))
                {
                    FindViewById<EditText>(Resource.Id.editTextMobileNumber).SetError("please enter mobile number", this.Resources.GetDrawable(Android.Resource.Drawable.StatNotifyError));
                    FindViewById<EditText>(Resource.Id.editTextMobileNumber).RequestFocus();
                    Utility.VibrateMe(this);
                    return;
                }

                if (!string.IsNullOrEmpty(mobileNumber))
                {
                    if (!Utility.ValidateMobileNumber(mobileNumber))
                    {
                        FindViewById<EditText>(Resource.Id.editTextMobileNumber).SetError("please enter valid mobile number", this.Resources.GetDrawable(Android.Resource.Drawable.StatNotifyError));
                        FindViewById<EditText>(Resource.Id.editTextMobileNumber).RequestFocus();
                        Utility.VibrateMe(this);
                        return;
                    }
                }

                if (!string.IsNullOrEmpty(mobileNumber))
                {
                    // Runs after ValidateMobileNumber, so a 9-character string is rejected here
                    // whatever that check returned.
                    if (mobileNumber.Length < 10)
                    {
                        FindViewById<EditText>(Resource.Id.editTextMobileNumber).SetError("please enter valid mobile number", this.Resources.GetDrawable(Android.Resource.Drawable.StatNotifyError));
                        FindViewById<EditText>(Resource.Id.editTextMobileNumber).RequestFocus();
                        Utility.VibrateMe(this);
                        return;
                    }
                }

                if (string.IsNullOrEmpty(userName))
                {
                    FindViewById<EditText>(Resource.Id.editTextName).SetError("please enter name", this.Resources.GetDrawable(Android.Resource.Drawable.StatNotifyError));
                    FindViewById<EditText>(Resource.Id.editTextName).RequestFocus();
                    Utility.VibrateMe(this);
                    return;
                }

                string isGEMS = string.Empty;

                // The email is read once, on the UI thread. The same value goes to the server, to
                // the OTP screen's extras and to preferences.
                string emailId = UserEmailFetcher.GetEmail(this);

                // The dialog is dismissed after a successful send, a failed send, or an error.
                Utility.ShowProgressDialogWithOutHeader(this, "Verifying...", "");

                // The exception handlers below this try only see errors thrown before the work
                // item is queued. An exception thrown by SendOTP on the pool thread is handled
                // inside the work item.
                ThreadPool.QueueUserWorkItem(x =>
                {
                    // status is assigned only when SendOTP returns. If SendOTP throws, the catch
                    // returns early, so the success path never reads an unassigned value.
                    bool status;
                    try
                    {
                        // This network call runs on a pool thread, which keeps the UI thread free
                        // while the progress dialog is shown.
                        status = CommunicationEngine.SendOTP(mobileNumber, userName, emailId);
                    }
                    catch (Exception sendEx)
                    {
                        // Pool threads must not touch views or dialogs, so the cleanup and error
                        // display are posted to the UI thread.
                        RunOnUiThread(() =>
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            Utility.ShowGlobalException(this);
                            ExceptionHandler.Instance.HandleException(sendEx, this);
                        });
                        return;
                    }

                    RunOnUiThread(() =>
                    {
                        try
                        {
                            if (status == true)
                            {
                                // INITIALSCREENS becomes "5" when no value was stored yet and "2"
                                // when any value was stored. For example, the first successful
                                // send on a device stores 5, and every later one stores 2.
                                string screenNo = Utility.GetUserPreference("INITIALSCREENS");

                                if (string.IsNullOrEmpty(screenNo))
                                {
                                    screenNo = (5).ToString();
                                }
                                else
                                {
                                    screenNo = (2).ToString();
                                }

                                Utility.SetUserPreference("INITIALSCREENS", screenNo);

                                Intent myIntent = new Intent(this, typeof(OTPActivity));
                                // The number is passed under both the LoginId and MOBILENUMBER
                                // keys. The number and the email are also saved in preferences, so
                                // they remain available after this intent is gone.
                                myIntent.PutExtra("LoginId", mobileNumber);
                                myIntent.PutExtra("UserName", userName);
                                myIntent.PutExtra("EmailId", emailId);
                                myIntent.PutExtra("MOBILENUMBER", mobileNumber);
                                Utility.SetUserPreference("MOBILENUMBER", mobileNumber);
                                Utility.SetUserPreference("EmailId", emailId);
                                myIntent.SetFlags(ActivityFlags.NoAnimation);
                                myIntent.SetFlags(ActivityFlags.NewTask);
                                // The dialog is dismissed only after OTPActivity has been started.
                                // Finish removes this screen, so pressing Back on the OTP screen
                                // does not return to the login form.
                                StartActivity(myIntent);
                                Utility.DismissProgressDialogWithOutHeader();
                                Finish();
                            }
                            else
                            {
                                // A false result from SendOTP is handled like an error: the dialog
                                // closes, the generic error is shown, and the user stays on this
                                // form to try again.
                                Utility.DismissProgressDialogWithOutHeader();
                                Utility.ShowGlobalException(this);
                            }
                        }
                        catch (Exception ex)
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            Utility.ShowGlobalException(this);
                            ExceptionHandler.Instance.HandleException(ex, this);
                        }
                    });
                });
            }
            catch (InternalCommunicationException ex)
            {
                // Shows the exception message in an alert, with the literal word "username"
                // replaced by the stored UserName preference. Both alert buttons only dismiss the
                // dialog.
                RunOnUiThread(() =>
                {
                    Alert dialog = null;
                    dialog = new Alert(this, AlertType.INFO, string.Empty, ex.Message.Replace("username", Utility.GetUserPreference("UserName")), "ok", "retry", true);
                    dialog.Click += (o, e) =>
                    {
                        AlertResult result = (AlertResult)o;
                        if (result == AlertResult.REJECT)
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
            catch (Project9Entities.Exceptions.BadRequestException ex)
            {
                // Each handler from here on logs through ExceptionHandler, shows a message or
                // dialog specific to its exception type, and closes the progress dialog. The final
                // catch-all shows the generic error.
                RunOnUiThread(() =>
                {
                    Utility.DismissProgressDialogWithOutHeader();
                    Toast.MakeText(this, "Bad/Invalid request to server, please check all the parameters.", ToastLength.Long).Show();
                    ExceptionHandler.Instance.HandleException(ex, this);
                });
            }
            catch (Project9Entities.Exceptions.ForbiddenException ex)
            {
                RunOnUiThread(() =>
                {
                    ExceptionHandler.Instance.HandleException(ex, this);
                    Utility.ShowForbiddenException(this);
                    Utility.DismissProgressDialogWithOutHeader();
                });
            }
            catch (Project9Entities.Exceptions.TokenException ex)
            {
                RunOnUiThread(() =>
                {
                    ExceptionHandler.Instance.HandleException(ex, this);
                    Utility.ShowInvalidTokenException(this);
                    Utility.DismissProgressDialogWithOutHeader();
                });
            }
            catch (Project9Entities.Exceptions.InvalidUserException ex)
            {
                RunOnUiThread(() =>
                {
                    ExceptionHandler.Instance.HandleException(ex, this);
                    Utility.ShowInvalidUserException(this);
                    Utility.DismissProgressDialogWithOutHeader();
                });
            }
            catch (ConnectivityException ex)
            {
                RunOnUiThread(() =>
                {
                    Utility.DismissProgressDialogWithOutHeader();
                    // The connectivity exception's own message is shown to the user unchanged, in
                    // a short toast.
                    Toast.MakeText(this, ex.Message, ToastLength.Short).Show();
                    ExceptionHandler.Instance.HandleException(ex, this);
                });
            }
            catch (Exception ex)
            {
                RunOnUiThread(() =>
                {
                    ExceptionHandler.Instance.HandleException(ex, this);
                    Utility.ShowGlobalException(this);
                    Utility.DismissProgressDialogWithOutHeader();
                });
            }
        }
    }
}
