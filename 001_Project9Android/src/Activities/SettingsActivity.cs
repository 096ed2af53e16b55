/*
 * Shows a settings screen whose fragment switches which initial screen the app opens on and starts
 * barcode scans that play a beep when a code is read. The host activity places the nested fragment
 * in OnCreate and finishes itself on Up or Back. The fragment inflates its layout, then in
 * OnActivityCreated finds the help switch and two scan buttons through the host activity, wires
 * their handlers and initializes the scanner. OnResume can start a scan by itself when a stored
 * preference asks for one, and then clears that preference. Two more handlers show a progress
 * dialog, do work on a thread-pool thread, then return to the UI thread to dismiss it, report a
 * count and turn exception types into user messages.
 */
namespace Project9Android.Activities
{
    using System;

    using Android.App;
    using Android.Content.PM;
    using Android.Graphics;
    using Android.OS;
    using Android.Views;
    using Android.Widget;

    using Project9Android.Fragments;
    using Project9Android.Util;

    using ZXing.Mobile;

    using Android.Telecom;
    using Android.Media;

    using System.Collections.Generic;
    using System.Threading;

    using PCLServiceLib;
    using Project9Entities.Entities;
    using Project9Entities.Exceptions;

    using Console = System.Console;
    /// <summary>
    /// Locks the screen to portrait, and with AdjustPan the window is panned so a focused field
    /// stays visible when the soft keyboard opens, rather than the layout being resized.
    /// </summary>
    [Activity(Label = "SettingsActivity", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait, Theme = "@style/AppTheme", WindowSoftInputMode = SoftInput.AdjustPan)]
    public class SettingsActivity : BaseActivity
    {
        /// <summary>
        /// Despite its name this is a fragment, not an activity; the outer SettingsActivity creates
        /// one in OnCreate and hosts it in its parent container, and all settings behaviour lives
        /// here.
        /// </summary>
        public class SettingActivity : BaseFragment
        {
            /// <summary>
            /// Inflates the settings layout without attaching it, because attachToRoot is false and
            /// the fragment manager adds the returned view to the container itself.
            /// </summary>
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                // Starts as null so that, if inflation throws, the error is logged and passed to
                // the shared handler and the fragment returns a null view instead of letting the
                // exception escape.
                View view = null;
                try
                {
                    view = inflater.Inflate(Resource.Layout.SettingsPage, container, false);
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("error", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }

                return view;
            }

            /// <summary>
            /// Wiring happens here and not in OnCreateView because it looks views up through the
            /// host activity, which only works once the fragment's view is part of the activity's
            /// hierarchy.
            /// </summary>
            public override void OnActivityCreated(Bundle p0)
            {
                try
                {
                    base.OnActivityCreated(p0);

                    // The cast uses as, so a host that is not a BaseActivity gives null and the
                    // next line throws; the catch below then logs it and passes it to the shared
                    // handler.
                    BaseActivity baseActivity = this.Activity as BaseActivity;
                    baseActivity.Title = "Settings";
                    // Turning on the Up arrow is what makes the host's OnOptionsItemSelected
                    // receive Android.Resource.Id.Home and finish the activity.
                    baseActivity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);

                    // Stores the host in a static on BaseFragment, so code elsewhere that reads
                    // CurrentActivity sees this screen while it is shown.
                    BaseFragment.CurrentActivity = base.Activity;

                    // The help switch must carry a tag in the layout, because
                    // Switch1_CheckedChange picks its action from that tag and a missing tag makes
                    // it throw.
                    var switch1 = this.Activity.FindViewById<Switch>(Resource.Id.settings_Help_switch);

                    switch1.CheckedChange += this.Switch1_CheckedChange;

                    var btn_ScanForFastHandOff = this.Activity.FindViewById<Button>(Resource.Id.settings_ScanForFastHandOff_btn);
                    // Both scan buttons get the Poppins light typeface in normal style through the
                    // shared Utility helper.
                    Utility.SetTypeFacePoppinsLight(Activity, btn_ScanForFastHandOff, TypefaceStyle.Normal);
                    var btn_ScanForFastHandOffBaBeepOnly = this.Activity.FindViewById<Button>(Resource.Id.settings_ScanForFastHandOff_BaBeepOnly_btn);
                    Utility.SetTypeFacePoppinsLight(Activity, btn_ScanForFastHandOffBaBeepOnly, TypefaceStyle.Normal);
                    // The scanner is initialized with the Application before any click handler is
                    // attached, so no scan can start before this call has run.
                    MobileBarcodeScanner.Initialize(Activity.Application);

                    // The fast hand-off button scans with the default empty scan type; OnResume
                    // also triggers this handler by simulating a click.
                    btn_ScanForFastHandOff.Click += (sender, e) =>
                    {
                        this.ScannBarCode();
                    };

                    // The beep-only button passes "HandOver" as the scan type; the result handling
                    // in ScannBarCode is the same for both buttons.
                    btn_ScanForFastHandOffBaBeepOnly.Click += (sender, e) =>
                    {
                        this.ScannBarCode("HandOver");
                    };
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("ERROR::", ex.Message);
                    ExceptionHandler.Instance.HandleException(ex, Activity);
                }
            }

            /// <summary>
            /// base.OnResume runs before the try block, so only the preference check and the
            /// automatic scan are guarded; any error there is caught and dropped without being
            /// reported.
            /// </summary>
            public override void OnResume()
            {
                base.OnResume();
                try
                {
                    // A non-empty value under "LoadBarCodeScan" is a request, stored elsewhere, to
                    // open the scanner as soon as this screen resumes; its actual content is never
                    // looked at.
                    var isNeededToLaunchScanner = Utility.GetUserPreference("LoadBarCodeScan");
                    if (!string.IsNullOrEmpty(isNeededToLaunchScanner))
                    {
                        var btn_ScanForFastHandOff = Activity.FindViewById<Button>(Resource.Id.settings_ScanForFastHandOff_btn);
                        // PerformClick calls the click handler attached in OnActivityCreated,
                        // which Android runs before OnResume, so the handler is in place by the
                        // time this line runs.
                        btn_ScanForFastHandOff.PerformClick();
                        // Setting the preference back to an empty string makes the request
                        // one-shot: on the next resume IsNullOrEmpty is true and no scan starts.
                        Utility.SetUserPreference("LoadBarCodeScan", string.Empty);
                    }
                }
                catch (Exception ex)
                {
                }
            }

            /// <summary>
            /// Declared async void so it can be called from a click handler; the caller cannot
            /// await it, so every error is caught here and sent to the shared handler with the host
            /// activity.
            /// </summary>
            private async void ScannBarCode(string scanType = "")
            {
                try
                {
                    // Initialize the scanner first so it can track the current context
                    var scanner = new MobileBarcodeScanner();

                    // Start scanning
                    var result = await scanner.Scan();

                    // A null result means no code was read, and no sound is played; for a scanned
                    // code the text goes to the console and the beep raw resource is played once.
                    if (result != null)
                    {
                        // MediaPlayer.Create loads the BaBeep raw resource using the host activity
                        // as context, so this needs the fragment to still be attached when the
                        // scan returns.
                        MediaPlayer player = MediaPlayer.Create(this.Activity, Resource.Raw.BaBeep);

                        Console.WriteLine("Scanned Barcode: " + result.Text);
                        player.Start();
                    }
                }
                catch (Exception ex1)
                {
                    ExceptionHandler.Instance.HandleException(ex1, Activity);
                }

            }
            /// <summary>
            /// Handles checked changes for switches tagged in the layout; the tag is lower-cased
            /// before matching, so "Help" and "HELP" both reach the "help" case, and any other tag
            /// changes nothing.
            /// </summary>
            private void Switch1_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
            {
                try
                {
                    var switch1 = sender as Switch;
                    // A switch with no tag makes ToString throw a NullReferenceException here,
                    // which the catch below sends to the shared handler.
                    string tag = switch1.Tag.ToString().ToLower();
                    switch (tag)
                    {
                        case "help":
                            {
                                // The choice is kept as the PageLoadType value cast to int and
                                // written as a decimal string under "INITIALSCREENS": on means the
                                // list screen, off means the web-view tutorial screen.
                                if (e.IsChecked)
                                {
                                    Utility.SetUserPreference("INITIALSCREENS", ((int)PageLoadType.HorizVertListRecordsScreen).ToString());
                                }
                                else
                                {
                                    Utility.SetUserPreference("INITIALSCREENS", ((int)PageLoadType.WebViewTutorialScreen).ToString());
                                }

                                break;
                            }
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, base.Activity);
                }
            }

            /// <summary>
            /// Shows a blocking progress dialog on the UI thread, does the work on a thread-pool
            /// thread, then always goes back to the UI thread to dismiss the dialog, log how long
            /// it took and show a result or an error message.
            /// </summary>
            private void Btn_Activities_TouchUpInside(object sender, EventArgs e)
            {
                // startDate is taken before the worker is queued, so the logged difference covers
                // the queue wait as well as the work; for example a start at 10:00:00.0 and a
                // finish at 10:00:02.5 logs a difference of 00:00:02.5.
                DateTime startDate = DateTime.Now;
                try
                {
                    Utility.ShowProgressDialogWithOutHeader(this.Activity,"Processing Activities..", "");
                    // The delegate runs on a background thread, so every change to the UI inside
                    // it goes through Activity.RunOnUiThread; touching views directly from here
                    // would throw.
                    ThreadPool.QueueUserWorkItem(
                             delegate
                             {
                                 try
                                 {
                                     BlackBox.Comment("Settings", "btn_Activities_TouchUpInside", "Started :" + startDate);
                                     Console.WriteLine("btn_Activities_TouchUpInside Started :" + DateTime.Now + "");
                                     List<Activity2Person> activity2Persons = new List<Activity2Person>();

                                     // This callback is where success is handled: the dialog is
                                     // dismissed first so it never stays on screen, then the
                                     // timing is logged and the list count is shown.
                                     Activity.RunOnUiThread(
                                         () =>
                                         {
                                             try
                                             {

                                                 Utility.DismissProgressDialogWithOutHeader();
                                                 BlackBox.Comment("Settings", "btn_Activities_TouchUpInside", "Ended :" + DateTime.Now + "");
                                                 Console.WriteLine("btn_Activities_TouchUpInside Ended :" + DateTime.Now + "");
                                                 BlackBox.Comment("Settings", "btn_Groups_TouchUpInside", "Difference :" + (DateTime.Now - startDate) + "");
                                                 // An empty or null list first shows a "No results
                                                 // Found" toast; the count toast after it runs in
                                                 // every case.
                                                 if (activity2Persons == null || activity2Persons.Count <= 0)
                                                 {
                                                     Toast.MakeText(this.Activity, "No results Found", ToastLength.Long).Show();
                                                 }

                                                 Toast.MakeText(this.Activity, activity2Persons.Count + "Groups", ToastLength.Long).Show();
                                             }
                                             catch (Exception es)
                                             {
                                                 Utility.DismissProgressDialogWithOutHeader();
                                                 Console.WriteLine("btn_Activities_TouchUpInside Error Ended :" + DateTime.Now + "");
                                                 BlackBox.Comment("Settings", "btn_Groups_TouchUpInside", "Error Difference :" + (DateTime.Now - startDate) + "");
                                                 ExceptionHandler.Instance.HandleException(es, Activity);
                                             }
                                         });
                                 }
                                 catch (InternalCommunicationException ex)
                                 {
                                     // Each catch posts its cleanup to the UI thread, so the
                                     // progress dialog is dismissed whatever went wrong on the
                                     // worker.
                                     this.Activity.RunOnUiThread(() =>
                                     {
                                         Utility.DismissProgressDialogWithOutHeader();
                                         BlackBox.Comment("Settings", "btn_Activities_TouchUpInside", "Ended :" + DateTime.Now + "");
                                         BlackBox.Comment("Settings", "btn_Groups_TouchUpInside", "Error Difference :" + (DateTime.Now - startDate) + "");
                                         Console.WriteLine("btn_Activities_TouchUpInside Ended :" + DateTime.Now + "");
                                         ExceptionHandler.Instance.HandleException(ex, Activity);
                                     });
                                 }
                                 catch (ConnectivityException ex)
                                 {
                                     this.Activity.RunOnUiThread(() =>
                                     {
                                         Utility.DismissProgressDialogWithOutHeader();
                                         BlackBox.Comment("Settings", "btn_Activities_TouchUpInside", "Ended :" + DateTime.Now + "");
                                         Console.WriteLine("btn_Activities_TouchUpInside Ended :" + DateTime.Now + "");
                                         BlackBox.Comment("Settings", "btn_Groups_TouchUpInside", "Error Difference :" + (DateTime.Now - startDate) + "");
                                         ExceptionHandler.Instance.HandleException(ex, Activity);
                                     });
                                 }
                                 catch (NoDataFoundException ex)
                                 {
                                     this.Activity.RunOnUiThread(() =>
                                     {
                                         Utility.DismissProgressDialogWithOutHeader();
                                         BlackBox.Comment("Settings", "btn_Activities_TouchUpInside", "Ended :" + DateTime.Now + "");
                                         Console.WriteLine("btn_Activities_TouchUpInside Ended :" + DateTime.Now + "");
                                         BlackBox.Comment("Settings", "btn_Activities_TouchUpInside", "Error Difference :" + (DateTime.Now - startDate) + "");
                                         ExceptionHandler.Instance.HandleException(ex, Activity);
                                     });
                                 }
                                 catch (BadRequestException ex)
                                 {
                                     this.Activity.RunOnUiThread(() =>
                                     {
                                         Utility.DismissProgressDialogWithOutHeader();
                                         BlackBox.Comment("Settings", "btn_Activities_TouchUpInside", "Ended :" + DateTime.Now + "");
                                         Console.WriteLine("btn_Activities_TouchUpInside Ended :" + DateTime.Now + "");
                                         BlackBox.Comment("Settings", "btn_Groups_TouchUpInside", "Error Difference :" + (DateTime.Now - startDate) + "");
                                         ExceptionHandler.Instance.HandleException(ex, Activity);
                                     });
                                 }
                                 catch (InvalidUserException ex)
                                 {
                                     this.Activity.RunOnUiThread(() =>
                                     {
                                         Utility.DismissProgressDialogWithOutHeader();
                                         BlackBox.Comment("Settings", "btn_Activities_TouchUpInside", "Ended :" + DateTime.Now + "");
                                         BlackBox.Comment("Settings", "btn_Groups_TouchUpInside", "Error Difference :" + (DateTime.Now - startDate) + "");
                                         Console.WriteLine("btn_Activities_TouchUpInside Ended :" + DateTime.Now + "");
                                         // Invalid-user and token failures both show the
                                         // invalid-token message before being passed to the shared
                                         // handler.
                                         Utility.ShowInvalidTokenException(Activity);
                                         ExceptionHandler.Instance.HandleException(ex, Activity);
                                     });
                                 }
                                 catch (TokenException ex)
                                 {
                                     this.Activity.RunOnUiThread(() =>
                                     {
                                         Utility.DismissProgressDialogWithOutHeader();
                                         BlackBox.Comment("Settings", "btn_Activities_TouchUpInside", "Ended :" + DateTime.Now + "");
                                         Console.WriteLine("btn_Activities_TouchUpInside Ended :" + DateTime.Now + "");
                                         BlackBox.Comment("Settings", "btn_Groups_TouchUpInside", "Error Difference :" + (DateTime.Now - startDate) + "");
                                         Utility.ShowInvalidTokenException(Activity);
                                         ExceptionHandler.Instance.HandleException(ex, Activity);
                                     });
                                 }
                                 catch (ForbiddenException ex)
                                 {
                                     this.Activity.RunOnUiThread(() =>
                                     {
                                         Utility.DismissProgressDialogWithOutHeader();
                                         BlackBox.Comment("Settings", "btn_Activities_TouchUpInside", "Ended :" + DateTime.Now + "");
                                         Console.WriteLine("btn_Activities_TouchUpInside Ended :" + DateTime.Now + "");
                                         BlackBox.Comment("Settings", "btn_Groups_TouchUpInside", "Error Difference :" + (DateTime.Now - startDate) + "");
                                         // A forbidden failure shows its own message, while the
                                         // general catch below shows the global error message; the
                                         // other types only reach the shared handler.
                                         Utility.ShowForbiddenException(Activity);
                                         ExceptionHandler.Instance.HandleException(ex, Activity);
                                     });
                                 }
                                 catch (Exception ex)
                                 {
                                     this.Activity.RunOnUiThread(() =>
                                     {
                                         Utility.DismissProgressDialogWithOutHeader();
                                         BlackBox.Comment("Settings", "btn_Activities_TouchUpInside", "Ended :" + DateTime.Now + "");
                                         Console.WriteLine("btn_Activities_TouchUpInside Ended :" + DateTime.Now + "");
                                         Utility.ShowGlobalException(Activity);
                                         BlackBox.Comment("Settings", "btn_Groups_TouchUpInside", "Error Difference :" + (DateTime.Now - startDate) + "");
                                         ExceptionHandler.Instance.HandleException(ex, Activity);
                                     });
                                 }
                             });
                }
                catch (Exception ed)
                {
                    ExceptionHandler.Instance.HandleException(ed, Activity);
                }
            }

            /// <summary>
            /// Same flow as Btn_Activities_TouchUpInside for groups: progress dialog, work on a
            /// thread-pool thread, then a UI-thread callback that dismisses the dialog, logs the
            /// timing and shows the group count or an error message.
            /// </summary>
            private void Btn_Groups_TouchUpInside(object sender, EventArgs e)
            {
                try
                {
                    // Unlike the activities handler, startDate is declared inside the try block,
                    // so the outer catch cannot log a difference and logs only the end time.
                    DateTime startDate = DateTime.Now;
                    Utility.ShowProgressDialogWithOutHeader(this.Activity,"Processing Groups..", "");
                    // Anything that runs on the worker must not touch views; the list is created
                    // here and read only inside the RunOnUiThread callback below.
                    ThreadPool.QueueUserWorkItem(
                              delegate
                              {
                                  try
                                  {
                                      Console.WriteLine("btn_Groups_TouchUpInside Started :" + DateTime.Now + "");
                                      BlackBox.Comment("Settings", "btn_Groups_TouchUpInside", "Started :" + DateTime.Now + "");
                                      List<Project9Entities.Entities.Groups> groups = new List<Project9Entities.Entities.Groups>();
                                      Activity.RunOnUiThread(
                                      () =>
                                      {
                                          try
                                          {
                                              Utility.DismissProgressDialogWithOutHeader();
                                              BlackBox.Comment("Settings", "btn_Groups_TouchUpInside", "Ended :" + DateTime.Now + "");
                                              Console.WriteLine("btn_Groups_TouchUpInside Ended :" + DateTime.Now + "");
                                              BlackBox.Comment("Settings", "btn_Groups_TouchUpInside", "Difference :" + (DateTime.Now - startDate) + "");
                                              // A null or empty list first shows "No results
                                              // Found"; the count toast on the next line is shown
                                              // in both cases.
                                              if (groups == null || groups.Count <= 0)
                                              {
                                                  Toast.MakeText(this.Activity, "No results Found", ToastLength.Long).Show();
                                              }

                                              Toast.MakeText(this.Activity, groups.Count + "Groups", ToastLength.Long).Show();
                                          }
                                          catch (Exception es)
                                          {
                                              Utility.DismissProgressDialogWithOutHeader();
                                              Console.WriteLine("btn_Groups_TouchUpInside Error Ended :" + DateTime.Now + "");
                                              BlackBox.Comment("Settings", "btn_Groups_TouchUpInside", "Error Difference :" + (DateTime.Now - startDate) + "");
                                              ExceptionHandler.Instance.HandleException(es, Activity);
                                          }
                                      });
                                  }
                                  catch (InternalCommunicationException ex)
                                  {
                                      this.Activity.RunOnUiThread(() =>
                                      {
                                          Utility.DismissProgressDialogWithOutHeader();
                                          BlackBox.Comment("Settings", "btn_Activities_TouchUpInside", "Ended :" + DateTime.Now + "");
                                          Console.WriteLine("btn_Activities_TouchUpInside Ended :" + DateTime.Now + "");
                                          BlackBox.Comment("Settings", "btn_Groups_TouchUpInside", "Error Difference :" + (DateTime.Now - startDate) + "");
                                          ExceptionHandler.Instance.HandleException(ex, Activity);
                                      });
                                  }
                                  catch (ConnectivityException ex)
                                  {
                                      this.Activity.RunOnUiThread(() =>
                                      {
                                          Utility.DismissProgressDialogWithOutHeader();
                                          BlackBox.Comment("Settings", "btn_Activities_TouchUpInside", "Ended :" + DateTime.Now + "");
                                          BlackBox.Comment("Settings", "btn_Groups_TouchUpInside", "Error Difference :" + (DateTime.Now - startDate) + "");
                                          Console.WriteLine("btn_Activities_TouchUpInside Ended :" + DateTime.Now + "");
                                          ExceptionHandler.Instance.HandleException(ex, Activity);
                                      });
                                  }
                                  catch (NoDataFoundException ex)
                                  {
                                      this.Activity.RunOnUiThread(() =>
                                      {
                                          Utility.DismissProgressDialogWithOutHeader();
                                          BlackBox.Comment("Settings", "btn_Activities_TouchUpInside", "Ended :" + DateTime.Now + "");
                                          Console.WriteLine("btn_Activities_TouchUpInside Ended :" + DateTime.Now + "");
                                          BlackBox.Comment("Settings", "btn_Groups_TouchUpInside", "Error Difference :" + (DateTime.Now - startDate) + "");
                                          ExceptionHandler.Instance.HandleException(ex, Activity);
                                      });
                                  }
                                  catch (BadRequestException ex)
                                  {
                                      this.Activity.RunOnUiThread(() =>
                                      {
                                          Utility.DismissProgressDialogWithOutHeader();
                                          BlackBox.Comment("Settings", "btn_Activities_TouchUpInside", "Ended :" + DateTime.Now + "");
                                          Console.WriteLine("btn_Activities_TouchUpInside Ended :" + DateTime.Now + "");
                                          BlackBox.Comment("Settings", "btn_Groups_TouchUpInside", "Error Difference :" + (DateTime.Now - startDate) + "");
                                          ExceptionHandler.Instance.HandleException(ex, Activity);
                                      });
                                  }
                                  catch (InvalidUserException ex)
                                  {
                                      this.Activity.RunOnUiThread(() =>
                                      {
                                          Utility.DismissProgressDialogWithOutHeader();
                                          BlackBox.Comment("Settings", "btn_Activities_TouchUpInside", "Ended :" + DateTime.Now + "");
                                          Console.WriteLine("btn_Activities_TouchUpInside Ended :" + DateTime.Now + "");
                                          BlackBox.Comment("Settings", "btn_Groups_TouchUpInside", "Error Difference :" + (DateTime.Now - startDate) + "");
                                          // Invalid-user and token exceptions show the
                                          // invalid-token message, forbidden ones show the
                                          // forbidden message, and any other exception shows the
                                          // global message.
                                          Utility.ShowInvalidTokenException(Activity);
                                          ExceptionHandler.Instance.HandleException(ex, Activity);
                                      });
                                  }
                                  catch (TokenException ex)
                                  {
                                      this.Activity.RunOnUiThread(() =>
                                      {
                                          Utility.DismissProgressDialogWithOutHeader();
                                          BlackBox.Comment("Settings", "btn_Activities_TouchUpInside", "Ended :" + DateTime.Now + "");
                                          Console.WriteLine("btn_Activities_TouchUpInside Ended :" + DateTime.Now + "");
                                          BlackBox.Comment("Settings", "btn_Groups_TouchUpInside", "Error Difference :" + (DateTime.Now - startDate) + "");
                                          Utility.ShowInvalidTokenException(Activity);
                                          ExceptionHandler.Instance.HandleException(ex, Activity);
                                      });
                                  }
                                  catch (ForbiddenException ex)
                                  {
                                      this.Activity.RunOnUiThread(() =>
                                      {
                                          Utility.DismissProgressDialogWithOutHeader();
                                          BlackBox.Comment("Settings", "btn_Activities_TouchUpInside", "Ended :" + DateTime.Now + "");
                                          Console.WriteLine("btn_Activities_TouchUpInside Ended :" + DateTime.Now + "");
                                          BlackBox.Comment("Settings", "btn_Groups_TouchUpInside", "Error Difference :" + (DateTime.Now - startDate) + "");
                                          Utility.ShowForbiddenException(Activity);
                                          ExceptionHandler.Instance.HandleException(ex, Activity);
                                      });
                                  }
                                  catch (Exception ex)
                                  {
                                      this.Activity.RunOnUiThread(() =>
                                      {
                                          Utility.DismissProgressDialogWithOutHeader();
                                          BlackBox.Comment("Settings", "btn_Activities_TouchUpInside", "Ended :" + DateTime.Now + "");
                                          Console.WriteLine("btn_Activities_TouchUpInside Ended :" + DateTime.Now + "");
                                          BlackBox.Comment("Settings", "btn_Groups_TouchUpInside", "Error Difference :" + (DateTime.Now - startDate) + "");
                                          Utility.ShowGlobalException(Activity);
                                          ExceptionHandler.Instance.HandleException(ex, Activity);
                                      });
                                  }
                              });
                }
                catch (Exception ed)
                {
                    BlackBox.Comment("Settings", "btn_Groups_TouchUpInside", "Ended :" + DateTime.Now + "");
                    Console.WriteLine("btn_Groups_TouchUpInside Ended :" + DateTime.Now + "");
                    ExceptionHandler.Instance.HandleException(ed, Activity);
                }
            }
        }

        /// <summary>
        /// Android.Resource.Id.Home is the Up arrow turned on by the fragment, and it finishes this
        /// activity and returns true to mark the item as handled; every other item goes to the base
        /// class.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                switch (item.ItemId)
                {
                    case Android.Resource.Id.Home:
                        {
                            Finish();
                            return true;
                        }
                }

                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }

            // Reached only when the base call or Finish throws and the exception has been
            // reported, so the menu event still gets the base class's answer.
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// The base call runs the default back handling first, and Finish then makes sure this
        /// activity closes even if the default handling did not close it.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                this.Finish();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, this);
            }
        }

        /// <summary>
        /// base.OnCreate must run before a fragment is added; SetFragmentToParentContainer then
        /// places a fresh settings fragment, which inflates and wires the screen through its own
        /// lifecycle.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.SetFragmentToParentContainer(new SettingActivity());
        }
    }
}
