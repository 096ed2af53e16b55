/*
 * Runs the one-time-code screen that signs the user in. It shows the mobile number, restores any
 * code typed earlier from user preferences, and starts a one-second countdown that keeps the
 * resend link disabled until it reaches zero. The code is submitted from the button or the
 * keyboard Done action, or it arrives by SMS: the receiver registered in OnResume hands it back
 * through OnNewIntent, which fills the field and validates at once. Validation calls
 * VerifyUserLoginCredentials, which opens a new socket on Utility.MainConnection. LoginCallback
 * then opens the home screen, or LoginErrorOrCloseResponse reports a failure. Resend calls
 * CommunicationEngine.SendOTP on a pool thread and restarts the countdown.
 */
using System;
using System.Net;
using System.Threading;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using Java.Lang;
using Android.Text;
using Android.Graphics;
using Android.Media;
using Android.Views;
using Android.Views.InputMethods;
using Project9Android.Util;
using Project9Android.Activities;
using Project9Entities.Entities;
using System.Text;
using Android.Net;
using Project9Entities.Exceptions;
using PCLServiceLib;
using Newtonsoft.Json;
using System.Security.Cryptography;
using PCLServiceLib.Engines;
using BILLogger;

namespace Project9Android
{
	#region Class DEFINE VARIABLES
	/// <summary>
	/// Activity for OTP verification.
	/// </summary>
	[Activity(Label = "OTPActivity", Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateHidden)]
    public class OTPActivity : AppCompatActivity
    {
        /// <summary>
        /// Sixteen bytes, the ASCII encoding of a fixed literal. It is public and static, so other
        /// classes can read it without an instance.
        /// </summary>
        public static readonly byte[] InitVectorBytes = System.Text.Encoding.ASCII.GetBytes("tu89geji340t89u2");
		 /// <summary>
		 /// Replaced by each ShowTimer call, which stops the old one first. Its Elapsed events fire
		 /// on a pool thread, so every tick marshals its UI work through RunOnUiThread.
		 /// </summary>
		 private System.Timers.Timer timer;
        private SMSBroadcastReceiver smsReceiver;
        /// <summary>
        /// Length of each countdown in seconds. Every start and resend in this class begins from
        /// this value, so the first tick of a fresh countdown shows 04:59.
        /// </summary>
        private static int countTimer = 300;
        public static string VerificationCode { get; set; }
        /// <summary>
        /// Set by the constructor to the most recently created activity. Nothing in this class
        /// clears it, so Instance can still return an activity that has finished.
        /// </summary>
        private static OTPActivity instance = null;
        /// <summary>
        /// When non-empty, this number takes precedence over the MOBILENUMBER preference, both for
        /// the number shown on screen and for the number used on resend.
        /// </summary>
        private string newMobileNumber = string.Empty;

        /// <summary>
        /// Filled in OnCreate from the intent extras or the saved preferences, then passed to
        /// SendOTP on resend.
        /// </summary>
        private string userName;
        private string userEmailId;
    #endregion
		public OTPActivity()
		{
			// Android creates the activity, so this runs once per instance before OnCreate.
			instance = this;
		}
		public static OTPActivity Instance
		{
			get
			{
				return instance;
			}
		}
		#region Override methods
		public override bool OnTouchEvent(MotionEvent e)
		{
			try
			{
				// Touching outside a view hides the keyboard. If nothing has focus, CurrentFocus
				// is null and the exception is logged. Either way the method returns true, which
				// consumes the touch.
				InputMethodManager inputMethodManager = (InputMethodManager)GetSystemService(Activity.InputMethodService);
				inputMethodManager.HideSoftInputFromWindow(this.CurrentFocus.WindowToken, HideSoftInputFlags.None);
			}
			catch (System.Exception ex)
			{
				Android.Util.Log.Error("FENLAREN BELSATOR", ex.Message);
			}
			return true;
		}
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			try
			{
				#region SeT XIBIG ELEMENTS ID's
				SetContentView(Resource.Layout.otpverfyScreen);
				var decorView = this.Window.DecorView;
				// Dims the system bars; the next line also makes the window full screen.
				decorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LowProfile;
				this.Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
				View actionbar = FindViewById(Resource.Id.main_tool_bar);
				actionbar.Visibility = ViewStates.Visible;
				this.FindViewById<ImageView>(Resource.Id.helpvideo).Click += delegate
				{
					var uri = Android.Net.Uri.Parse("https://www.youtube.com/watch?v=S_IvkTW-QoE");
					var intent = new Intent(Intent.ActionView, uri);
					intent.SetFlags(ActivityFlags.NewTask);
					StartActivity(intent);
				};
				#endregion
				#region SET CONTROLS
				var EditDone = this.FindViewById<Button>(Resource.Id.signin);
				FindViewById<ImageView>(Resource.Id.helpvideo).SetColorFilter(Android.Graphics.Color.ParseColor("#ffffff"));
				var txtCountDownValue = FindViewById<TextView>(Resource.Id.countview);
				Utility.SetTypeFaceRobotoLight(this, this.FindViewById<TextView>(Resource.Id.EditDone), string.Empty);
				Utility.SetTypeFaceRobotoLight(this, this.FindViewById<EditText>(Resource.Id.Edit_yellow), string.Empty);
				Utility.SetTypeFaceRobotoLight(this, this.FindViewById<TextView>(Resource.Id.countlabel), string.Empty);
				Utility.SetTypeFaceRobotoRegular(this, this.FindViewById<TextView>(Resource.Id.countdowntext), TypefaceStyle.Normal);
				Utility.SetTypeFaceRobotoLight(this, EditDone, string.Empty);
				Utility.SetTypeFaceRobotoLight(this, this.FindViewById<TextView>(Resource.Id.txtSentText), string.Empty);
				Utility.SetTypeFaceRobotoLight(this, this.FindViewById<TextView>(Resource.Id.id_txtMobileNumber), string.Empty);
				Utility.SetTypeFaceRobotoLight(this, this.FindViewById<TextView>(Resource.Id.remainingTimeText), string.Empty);
				this.FindViewById<ImageView>(Resource.Id.id_imgphoneedit).SetColorFilter(Android.Graphics.Color.ParseColor("#10b48f"));

				// The button, the keyboard Done action and an SMS arrival all lead to ValidateOTP.
				EditDone.Click += Registerationverification_Click;
				this.FindViewById<TextView>(Resource.Id.txtResendVerifyCode).Click += ResendVerificationCode_Click;
				var editDone = this.FindViewById<EditText>(Resource.Id.Edit_yellow);
				editDone.EditorAction += EditDone_EditorAction;
				editDone.AfterTextChanged += EditDone_AfterTextChanged;
				// The edit icon and the number text both open the same confirmation dialog.
				this.FindViewById<ImageView>(Resource.Id.id_imgphoneedit).Click += EditMobileNumber_Click;
				this.FindViewById<TextView>(Resource.Id.id_txtMobileNumber).Click += EditMobileNumber_Click;


				// Shows the number after a "+ " prefix, whether it comes from newMobileNumber or
				// from the saved preference.
				this.FindViewById<TextView>(Resource.Id.id_txtMobileNumber).Text = "+ " + (!string.IsNullOrEmpty(newMobileNumber) ? newMobileNumber : Utility.GetUserPreference("MOBILENUMBER"));
                // Restores the code saved by EditDone_AfterTextChanged, so a code typed before the
                // activity was recreated is not lost. The change handler is already attached, so
                // setting Text writes the same value back to the preference. The cursor is then
                // moved to the end.
                string otpCodeFromSharedPrefs = Utility.GetUserPreference("OTPCODE");
                if (!string.IsNullOrEmpty(otpCodeFromSharedPrefs))
                {
                    var etOTPCode = this.FindViewById<EditText>(Resource.Id.Edit_yellow);
                    etOTPCode.Text = otpCodeFromSharedPrefs;
                    etOTPCode.SetSelection(etOTPCode.Text.Length);
                }
                // An empty or missing intent extra falls back to the value stored under the same
                // preference key.
                userName = !string.IsNullOrEmpty(Intent.GetStringExtra("UserName")) ? Intent.GetStringExtra("UserName") : Utility.GetUserPreference("UserName");
                userEmailId = !string.IsNullOrEmpty(Intent.GetStringExtra("EmailId")) ? Intent.GetStringExtra("EmailId") : Utility.GetUserPreference("EmailId");
                // Starts the full countdown on every OnCreate, so resend stays disabled for 300
                // seconds after the screen opens.
                ShowTimer(countTimer);
				#endregion
			}
			catch (Java.Lang.Exception ex)
			{
				Android.Util.Log.Error("ERROR::", ex.Message);
				ExceptionHandler.Instance.HandleException(ex, this);
			}
		}
		protected override void OnResume()
		{
			base.OnResume();
			try
			{
				// The null check makes repeated resumes register only one receiver. It stays
				// registered until OnDestroy, including while the activity is paused.
				if (smsReceiver == null)
				{
					smsReceiver = new SMSBroadcastReceiver();
					RegisterReceiver(smsReceiver, new IntentFilter("android.provider.Telephony.SMS_RECEIVED"));
				}
			}
			catch (System.Exception ex)
			{
				Android.Util.Log.Debug("FENLAREN BELSATOR", ex.Message);
			}
		}
		protected override void OnDestroy()
		{
			base.OnDestroy();
			try
			{
				if (smsReceiver != null)
				{
					// smsReceiver is not reset to null here, which is harmless because the
					// activity is being destroyed.
					UnregisterReceiver(smsReceiver);
				}
			}
			catch (System.Exception ex)
			{
				Android.Util.Log.Error("FENLAREN BELSATOR", ex.Message);
			}
		}
		protected override void OnNewIntent(Intent intent)
		{
			base.OnNewIntent(intent);
			try
			{
				// An SMS hand-off is recognised by the "fromsms" extra equal to "OK". The code
				// itself travels in "verificationCode".
				var msgReceiver = intent.GetStringExtra("fromsms");
				var senderCodevalue = intent.GetStringExtra("verificationCode");
				if (!string.IsNullOrEmpty(msgReceiver) && msgReceiver.Equals("OK"))
				{
					// Vibrates and plays the default notification sound so the user notices the
					// automatic fill.
					Utility.VibrateMe(this);
					Android.Net.Uri notification = RingtoneManager.GetDefaultUri(RingtoneType.Notification);
					Ringtone ringtone = RingtoneManager.GetRingtone(this.ApplicationContext, notification);
					ringtone.Play();
					// Setting Text also saves the code through AfterTextChanged. Validation then
					// starts without a tap. If the extra was null, the field is empty and
					// ValidateOTP shows the empty-code error instead.
					this.FindViewById<EditText>(Resource.Id.Edit_yellow).Text = senderCodevalue;
					ValidateOTP();
				}
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.Instance.HandleException(ex, this);
			}
		}
        #endregion
        #region EditText action listener callbacks
        private void EditDone_EditorAction(object sender, TextView.EditorActionEventArgs e)
		{
			try
			{
				// Other IME actions stay unhandled so the system keeps its default behaviour for
				// them. Only Done submits the code.
				e.Handled = false;
				if (e.ActionId == ImeAction.Done)
				{
					ValidateOTP();
					e.Handled = true;
				}
			}
			catch (System.Exception ex)
			{
				Android.Util.Log.Error("ERROR", ex.Message);
			}
		}
		#endregion
		#region Click Events (Submit Button)
		private void Registerationverification_Click(object sender, System.EventArgs e)
		{
			try
			{
				ValidateOTP();
			}
			catch (System.Exception ex)
			{
				Android.Util.Log.Error("ERROR", ex.Message);
				ExceptionHandler.Instance.HandleException(ex, this);
			}
		}
		#endregion
		#region ResendVerificationCode
		/// <summary>
		///  ReSend VerificationCode_Click.
		/// </summary>
		private void ResendVerificationCode_Click(object sender, System.EventArgs e)
		{
			try
			{
				// A resend restarts from the full count. The countdown starts before the request,
				// so the resend link stays disabled while the request is in flight.
				// SendTransactionMessage re-enables it on failure through StopTimerProgress.
				int counterTimer = OTPActivity.countTimer;
				this.FindViewById<TextView>(Resource.Id.txtSentText).Visibility = ViewStates.Visible;
                ShowTimer(counterTimer);
                SendTransactionMessage(counterTimer, "resending");
			}
			catch (System.Exception ex)
			{
				Android.Util.Log.Error("ERROR::", ex.Message);
				ExceptionHandler.Instance.HandleException(ex, this);
			}
		}
		#endregion ResendVerificationCode_Click
		/// <summary>
		/// EditMobileNumber_Click.
		/// </summary>
		private void EditMobileNumber_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Choosing Edit (AlertResult.OK) leaves for the login screen. Either button closes
				// the dialog.
				var dialog = new Alert(this, AlertType.INFO, string.Empty, "are you sure do you want edit phone number", "Edit", "Cancel", true);
				dialog.Click += delegate (object o, System.EventArgs e1)
				{
                    var action = (AlertResult)o;
					if (action == AlertResult.OK)
					{
						GoToVerificationNumberScreen();
					}
					dialog.Dismiss();
				};
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.Instance.HandleException(ex, this);
			}
		}
		#region EditText action listener callbacks
		private void EditDone_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
		{
			try
			{
				// Each edit is stored under OTPCODE, which OnCreate reads back and
				// GoToVerificationNumberScreen clears.
				string otpCode = this.FindViewById<EditText>(Resource.Id.Edit_yellow).Text;
				Utility.SetUserPreference("OTPCODE", otpCode);
			}
			catch (System.Exception ex)
			{
				Android.Util.Log.Error("ERROR::", ex.Message);
			}
		}
        #endregion
        #region Web API CALLS
        public void VerifyUserLoginCredentials(string mobileNumber, string pwd)
        {
            try
            {
                // pwd is the one-time code here. With no network, the method returns before any
                // state changes.
                if (!Utility.ISNETWORKAVAILABLE)
                {
                    Utility.ShowNoNetWorkDialog(this);
                    return;
                }
                // Stops the countdown so its ticks do not rewrite the resend link while sign-in
                // runs.
                if (timer != null)
                {
                    timer.Stop();
                }
                // When no "NewDeviceToken" token is stored, the device is checked and registered
                // for push before the login starts.
                string tempToken = TokenManager.GetToken("NewDeviceToken");
                // For Push Notifications
                if (string.IsNullOrEmpty(tempToken))
                {
                    PushClient.CheckDevice(this.ApplicationContext);
                    PushClient.Register(this.ApplicationContext, PushService.PushHandlerBroadcastReceiver.SENDER_IDS);
                }
                // Writes the code back into the field. When called from ValidateOTP, it is the
                // same value already there.
                this.FindViewById<EditText>(Resource.Id.Edit_yellow).Text = pwd;
                // The login result handler is attached before the connection opens; the -= before
                // += keeps one after a failed attempt. The error handler goes on the new connection.
                VALSAVANSocketManager.OnLoginCompleted -= LoginCallback;
                VALSAVANSocketManager.OnLoginCompleted += LoginCallback;
                Utility.ShowProgressDialogWithOutHeader(this, "Verifying...", "");

                // The pool work item only posts back to the UI thread, so the connection itself is
                // created and opened on the UI thread.
                ThreadPool.QueueUserWorkItem(x =>
                {
                    RunOnUiThread(() =>
                    {
                        try
                        {
                            // Detaching from the old connection before replacing it stops that
                            // connection's error and close events from reaching this screen.
                            Utility.MainConnection.OnErrorOrCloseResponse -= LoginErrorOrCloseResponse;
                            Utility.MainConnection = new VALSAVANSocketManager();
                            Utility.MainConnection.OnErrorOrCloseResponse += LoginErrorOrCloseResponse;
                            // The raw code is not sent. It goes through BILHMAC.CreateHMAC and is
                            // URL-encoded before Open.
                            Utility.MainConnection.Open(mobileNumber, WebUtility.UrlEncode(BILHMAC.CreateHMAC(pwd)));
                        }
                        catch (System.Exception exep)
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            Utility.ShowGlobalException(this);
                            ExceptionHandler.Instance.HandleException(exep, this);
                        }
                    });
                });
            }
            catch (BadRequestException exception)
            {
                // The typed catches below only see exceptions thrown before the work is queued,
                // such as those from the network check or push registration. Failures inside the
                // queued work are handled by its own catch.
                RunOnUiThread(() =>
                {
                    Utility.DismissProgressDialogWithOutHeader();
                    Toast.MakeText(this, "Bad/Invalid request to server, please check all the parameters.", ToastLength.Long).Show();
                    ExceptionHandler.Instance.HandleException(exception, this);
                });
            }
            catch (ForbiddenException exception)
            {
                RunOnUiThread(() =>
                {
                    ExceptionHandler.Instance.HandleException(exception, this);
                    Utility.ShowForbiddenException(this);
                    Utility.DismissProgressDialogWithOutHeader();
                });
            }
            catch (TokenException exception)
            {
                RunOnUiThread(() =>
                {
                    ExceptionHandler.Instance.HandleException(exception, this);
                    Utility.ShowInvalidTokenException(this);
                    Utility.DismissProgressDialogWithOutHeader();
                });
            }
            catch (InvalidUserException exception)
            {
                RunOnUiThread(() =>
                {
                    ExceptionHandler.Instance.HandleException(exception, this);
                    Utility.ShowInvalidUserException(this);
                    Utility.DismissProgressDialogWithOutHeader();
                });
            }
            catch (ConnectivityException exception)
            {
                RunOnUiThread(() =>
                {
                    Utility.DismissProgressDialogWithOutHeader();
                    Toast error = Toast.MakeText(this, exception.Message, ToastLength.Short);
                    error.Show();
                    ExceptionHandler.Instance.HandleException(exception, this);
                });
            }
            catch (System.Exception exception)
            {
                RunOnUiThread(() =>
                {
                    ExceptionHandler.Instance.HandleException(exception, this);
                    Utility.ShowGlobalException(this);
                    Utility.DismissProgressDialogWithOutHeader();
                });
            }
        }

        public void LoginErrorOrCloseResponse(ErrorType type)
        {
            try
            {
                // After a sign-in, LoginResponse stores the user, then closes and reopens the socket
                // itself before it reports the result; that close is no failure, so only this
                // handler leaves and LoginCallback still gets the result.
                if (type == ErrorType.CLOSE && !string.IsNullOrEmpty(Utility.GetUserPreference("UserUniqueId")))
                {
                    Utility.MainConnection.OnErrorOrCloseResponse -= LoginErrorOrCloseResponse;
                    return;
                }
                // Any other error or close ends this attempt. Both handlers are removed so a later
                // event from the same connection cannot report twice. A new
                // VerifyUserLoginCredentials call attaches them again.
                VALSAVANSocketManager.OnLoginCompleted -= LoginCallback;
                Utility.MainConnection.OnErrorOrCloseResponse -= LoginErrorOrCloseResponse;
                // The toast and the dialog dismissal are both done on the UI thread.
                RunOnUiThread(() =>
                {
                    try
                    {
                        Utility.DismissProgressDialogWithOutHeader();
                        Toast.MakeText(this, "Somethig went wrong. Please try again later.", ToastLength.Long).Show();
                    }
                    catch (System.Exception exp)
                    {
                        ExceptionHandler.Instance.HandleException(exp, this);
                    }
                });
            }
            catch (System.Exception exp)
            {
                ExceptionHandler.Instance.HandleException(exp, this);
            }
        }
        /// <summary>
        /// LoginCallback.
        /// </summary>
        private void LoginCallback(System.Exception ex, ISCUser model, Project9Entities.Entities.Message e)
        {
            try
            {
                VALSAVANSocketManager.OnLoginCompleted -= LoginCallback;
                // Only a failed login subscribes the handler again, so the user may retry within
                // the OTP screen; after a sign-in this finished screen handles no later login.
                if (model == null) VALSAVANSocketManager.OnLoginCompleted += LoginCallback;
                // Rethrowing sends the error to the outer catches. An InvalidUserException gets
                // the credentials message, and any other exception shows the same message on the
                // UI thread.
                if (ex != null) throw ex;
                try
                {
                    if (model != null)
                    {
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                // Both branches store "5", so INITIALSCREENS and
                                // NagivateToHomeOrLogin end up as "5" whatever was saved before.
                                string initialScreen = Utility.GetUserPreference("INITIALSCREENS");
                                if (string.IsNullOrEmpty(initialScreen))
                                {
                                    initialScreen = 5.ToString();
                                }
                                else
                                {
                                    initialScreen = 5.ToString();
                                }
                                Utility.SetUserPreference("INITIALSCREENS", initialScreen);
                                Utility.SetUserPreference("NagivateToHomeOrLogin", initialScreen);

                                // to navigate to home screen after successfully loged in
                                Intent intentUser = new Intent(this, typeof(HomeActivity));
                                // The home screen receives the signed-in user's email as LoginId.
                                intentUser.PutExtra("LoginId", model.Email);
                                intentUser.SetFlags(ActivityFlags.NoAnimation);
                                intentUser.SetFlags(ActivityFlags.NewTask);
                                StartActivity(intentUser);
                                Utility.DismissProgressDialogWithOutHeader();
                                // Finishing removes the OTP screen, so Back from the home screen
                                // does not return to it.
                                this.Finish();
                            }
                            catch (System.Exception exp)
                            {
                                Utility.ShowDebugMessage(exp.Message, this);
                            }
                        });
                    }
                    else
                    {
                        // No user and no error: only the progress dialog is closed. The handler
                        // was re-subscribed above, so another attempt can follow.
                        Utility.DismissProgressDialogWithOutHeader();
                    }
                }
                catch (InvalidUserException)
                {
                    Utility.DismissProgressDialogWithOutHeader();
                    Utility.ShowDebugMessage("Invalid credentials, Revalidate & Retry.", this);
                }
                catch (System.Exception exp)
                {
                    Utility.DismissProgressDialogWithOutHeader();
                    ExceptionHandler.Instance.HandleException(exp, this);
                }
            }
            catch (InvalidUserException)
            {
                Utility.DismissProgressDialogWithOutHeader();
                Utility.ShowDebugMessage("Invalid credentials, Revalidate & Retry.", this);
            }
            catch (System.Exception)
            {
                RunOnUiThread(() =>
                {
                    Utility.DismissProgressDialogWithOutHeader();
                    Utility.ShowDebugMessage("Invalid credentials, Revalidate & Retry.", this);
                });
            }
        }
		#endregion Web API CALLS
		#region OTP VERIFICATION USING NEXMO
		/// <summary>
		/// GoToVerificationNumberScreen.
		/// </summary>
		private void GoToVerificationNumberScreen()
		{
			try
			{
				// Stops the countdown so later ticks do not touch the finished activity.
				if (timer != null)
				{
					timer.Stop();
				}
				// To Reset Values
				Utility.SetUserPreference("SMSSENT", null);
				Utility.SetUserPreference("OTPCODE", null);
				Utility.SetUserPreference("SMSSENT", null);
                // Finishing before starting LoginActivity keeps the OTP screen out of the back
                // stack.
                this.Finish();
                StartActivity(new Intent(this, typeof(LoginActivity)));
            }
			catch (System.Exception ex)
			{
				ExceptionHandler.Instance.HandleException(ex, this);
			}
		}
		private bool IsEligibleToSendTransactionMessage()
		{
			try
			{
				// Returns true only when no "NEXMO_TIME" value is stored. Any stored value, or an
				// exception while reading it, gives false.
				string lastSMSSentTime = Utility.GetUserPreference("NEXMO_TIME");
				if (string.IsNullOrEmpty(lastSMSSentTime))
				{
					return true;
				}
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.Instance.HandleException(ex, this);
			}
			return false;
		}
		private void SendTransactionMessage(int counterTimer, string msgType)
		{
			try
			{
                // msgType becomes the progress text; for example, "resending" shows
                // "resending...".
                Utility.ShowProgressDialogWithOutHeader(this, msgType + "...", "");
                ThreadPool.QueueUserWorkItem(stae =>
                {
                    try
                    {
                        // Same number choice as the on-screen number: newMobileNumber when set,
                        // otherwise the MOBILENUMBER preference.
                        var mobile = !string.IsNullOrEmpty(newMobileNumber) ? newMobileNumber : Utility.GetUserPreference("MOBILENUMBER");
                        // The send blocks, so it runs on the pool thread. Every outcome is then
                        // applied on the UI thread.
                        bool isSmsSent = CommunicationEngine.SendOTP(mobile, userName, userEmailId);
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                Utility.DismissProgressDialogWithOutHeader();
                                if (!isSmsSent)
                                {
                                    // A false result ends the countdown early and re-enables
                                    // resend before the general error is shown.
                                    StopTimerProgress();
                                    Utility.ShowGlobalException(this);
                                }
                            }
                            catch (System.Exception ex)
                            {
                                ExceptionHandler.Instance.HandleException(ex, this);
                            }
                        });
                    }
                    catch (InternalCommunicationException ex)
                    {
                        RunOnUiThread(() =>
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            StopTimerProgress();
                            // The word "username" in the server message is replaced by the
                            // UserName preference. For example, "username not found" shows the
                            // user's stored name. Both buttons only close the dialog.
                            var dialog = new Alert(this, AlertType.INFO, string.Empty, ex.Message.Replace("username", Utility.GetUserPreference("UserName")), "ok", "retry", true);
                            dialog.Click += delegate (object o, System.EventArgs e)
                            {
                                var action = (AlertResult)o;
                                if (action == AlertResult.OK)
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
                    catch (NoDataFoundException ex)
                    {
                        RunOnUiThread(() =>
                        {
                            Utility.DismissProgressDialogWithOutHeader();
                            StopTimerProgress();
                            // Handled the same way as InternalCommunicationException: the
                            // countdown stops and a dismiss-only dialog shows the message.
                            var dialog = new Alert(this, AlertType.INFO, string.Empty, ex.Message.Replace("username", Utility.GetUserPreference("UserName")), "ok", "retry", true);
                            dialog.Click += delegate (object o, System.EventArgs e)
                            {
                                var action = (AlertResult)o;
                                if (action == AlertResult.OK)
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
                        Android.Util.Log.Error("ConnectivityException ERORR::", ex.Message);
                        // Declared outside the lambda so the click delegate can refer to the
                        // dialog it belongs to.
                        Alert dialog = null;
                        RunOnUiThread(() =>
                        {
                            StopTimerProgress();
                            Utility.DismissProgressDialogWithOutHeader();
                            dialog = new Alert(this, AlertType.ERROR, string.Empty, ex.Message, "go to settings", "retry", true);
                            dialog.Click += delegate (object o, System.EventArgs e1)
                            {
                                var action = (AlertResult)o;
                                if (action == AlertResult.OK)
                                {
                                    // Opens the wireless settings without closing the dialog, so
                                    // it is still showing when the user comes back.
                                    StartActivity(new Intent(Android.Provider.Settings.ActionWirelessSettings));
                                }
                                else
                                {
                                    // Retry restarts the countdown and calls this method again
                                    // with the same count, on a new pool thread.
                                    ShowTimer(counterTimer);
                                    SendTransactionMessage(counterTimer, "resending");
                                    dialog.Dismiss();
                                }
                            };
                        });
                    }
                    catch (System.Exception ex)
                    {
                        // Any other failure stops the countdown, shows the general error and logs
                        // the message.
                        RunOnUiThread(() =>
                        {
                            StopTimerProgress();
                            Utility.DismissProgressDialogWithOutHeader();
                            Utility.ShowGlobalException(this);
                            Android.Util.Log.Error("FENLAREN BELSATOR", ex.Message);
                        });
                    }
                });
			}
			catch (System.Exception ex)
			{
				Android.Util.Log.Error("ERROR", ex.Message);
				ExceptionHandler.Instance.HandleException(ex, this);
			}
		}
		private void StopTimerProgress()
		{
			try
			{
				// The timer is stopped on the calling thread. The views are changed through
				// RunOnUiThread, so a pool-thread caller such as a timer tick or a send callback
				// can use this method.
				if (timer != null)
				{
					timer.Stop();
				}
				RunOnUiThread(() =>
				{
					this.FindViewById<TextView>(Resource.Id.remainingTimeText).Text = string.Empty;
					this.FindViewById<TextView>(Resource.Id.txtResendVerifyCode).Text = "resend";
					this.FindViewById<TextView>(Resource.Id.txtSentText).Visibility = ViewStates.Gone;
					// Resend becomes tappable again and the sent notice is hidden.
					this.FindViewById<TextView>(Resource.Id.txtResendVerifyCode).Clickable = true;
				});
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.Instance.HandleException(ex, this);
			}
		}
		/// <summary>
		/// ShowTimer .
		/// </summary>
		private void ShowTimer(int countme)
		{
			try
			{
				// This status text stays until StopTimerProgress clears it. Meanwhile the
				// countdown itself is written to the resend link.
				this.FindViewById<TextView>(Resource.Id.remainingTimeText).Text = "trying to send sms..";

				this.FindViewById<TextView>(Resource.Id.txtResendVerifyCode).Clickable = false;
				// Stopping the previous timer keeps two timers from ticking on the same link.
				if (timer != null)
				{
					timer.Stop();
				}
				timer = new System.Timers.Timer();
				timer.Interval = 1000;
				// Each timer captures its own copy of the count. Starting at 300, the first tick
				// shows 04:59, and the tick where count is 1 shows 00:00. The count then reaches
				// 0, the timer stops and resend is re-enabled, about 300 seconds after the start.
				var count = countme;
				timer.Elapsed += (sender, value) =>
				{
					RunOnUiThread(() =>
					{
						this.FindViewById<TextView>(Resource.Id.txtResendVerifyCode).Text = ShowTimeInMinSecs(System.DateTime.Now.AddSeconds(count));
						count--;
						if (count == 0)
						{
							this.FindViewById<TextView>(Resource.Id.txtResendVerifyCode).Text = "Resend";
							timer.Stop();
							this.FindViewById<TextView>(Resource.Id.txtResendVerifyCode).Text = "Resend";
							StopTimerProgress();
						}
					});
				};
				timer.Start();
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.Instance.HandleException(ex, this);
			}
		}
		private string ShowTimeInMinSecs(System.DateTime dateTime)
		{
			string showTimeMinSecs = string.Empty;
			try
			{
				// The time passed in is computed just before this line reads Now, so the span is
				// slightly less than the requested seconds. For 65 seconds it is about 64.99 s,
				// which shows "01:04".
				TimeSpan span = (Convert.ToDateTime(dateTime) - System.DateTime.Now);
				string minutes = span.Minutes < 10 ? "0" + span.Minutes.ToString() : span.Minutes.ToString();
				// A negative seconds value is shown as 0, and single digits get a leading zero.
				// Hours are dropped, which does not matter for counts up to 300.
				string secs = span.Seconds < 10 ? "0" + (span.Seconds <= 0 ? 0 : span.Seconds).ToString() : (span.Seconds <= 0 ? 0 : span.Seconds).ToString();
				showTimeMinSecs = string.Format("{0}:{1}", minutes, secs);
			}
			catch (System.Exception ex)
			{
				ExceptionHandler.Instance.HandleException(ex, this);
			}
			return showTimeMinSecs;
		}
		#endregion
		#region Validate Password

		/// <summary>
		/// ValidateOTP.
		/// </summary>
		private void ValidateOTP()
		{
			try
			{
				var oTPCode = this.FindViewById<EditText>(Resource.Id.Edit_yellow);
				// An empty code shows the error icon and text on the field and moves focus to it.
				// No request is made.
				if (string.IsNullOrEmpty(oTPCode.Text))
				{
					oTPCode.SetError("please enter OTP code", this.Resources.GetDrawable(Android.Resource.Drawable.StatNotifyError));
					oTPCode.RequestFocus();
					return;
				}
                // The login uses the MOBILENUMBER preference even when newMobileNumber is set.
                VerifyUserLoginCredentials(Utility.GetUserPreference("MOBILENUMBER"), oTPCode.Text);
			}
			catch (System.Exception ex)
			{
				Utility.DismissProgressDialogWithOutHeader();
				ExceptionHandler.Instance.HandleException(ex, this);
			}
		}

		#endregion
	}
}
