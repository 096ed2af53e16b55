/*
 * Base fragment carrying static state shared across all fragments: the current and starting
 * activity, the last location, and application and tenant ids that default to 1. Its int-based
 * result override converts the code to the Result enum and forwards to a virtual overload for
 * subclasses. SelectProfilePicture and PerformCrop start the camera, gallery and crop activities,
 * and their results come back through that overload.
 */
using System;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Provider;
using Android.Widget;
using Project9Android.Util;
using Project9Entities.OperationalEntities;

namespace Project9Android.Fragments
{
    /// <summary>
    /// Base of the app's fragments: the screen and location the app works with, the date picker,
    /// and the photo picker whose result comes back to the fragment as request 0 (gallery),
    /// 1 (camera, written to Utility.CreateFilePathsForImageOrVideo.File) or 2 (cropped image).
    /// </summary>
    public class BaseFragment : Android.Support.V4.App.Fragment
    {
        public static Activity CurrentActivity { get; set; }
        public static Location CurrentLoc { get; set; }
        public static Activity StartingActivity { get; set; }
        public static int ApplicationID { get; set; } = 1;
        public static int TenantID { get; set; } = 1;

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Subclasses override the Result overload instead of the int one; for example, -1
            // arrives as Result.Ok.
            OnActivityResult(requestCode, (Result)resultCode, data);
        }

        public virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        /// <summary>
        /// Called after a like, comment or other engagement changed a post's counts.
        /// </summary>
        public virtual void ReloadEngagedData(Activity2PersonClientModel activityPersonModel, string analytics2ActionType)
        {
        }

        public void SelectProfilePicture(object sender)
        {
            var dialog = new Alert(Activity, AlertType.INFO, string.Empty, "Select picture from", "Camera", "Gallery", true);
            dialog.Click += (o, e) =>
            {
                dialog.Dismiss();
                // AlertResult.OK is handled as the camera choice, and any other result opens the
                // gallery.
                if ((AlertResult)o == AlertResult.OK)
                {
                    // Each capture gets a new file name. With ExtraOutput set, the camera saves to
                    // this file, so the request 1 result is read from the file instead of from the
                    // returned data.
                    Utility.CreateFilePathsForImageOrVideo.File = new Java.IO.File(Utility.CreateFilePathsForImageOrVideo.Dir, Guid.NewGuid() + ".jpg");
                    Intent intent = new Intent(MediaStore.ActionImageCapture);
                    intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(Utility.CreateFilePathsForImageOrVideo.File));
                    StartActivityForResult(intent, 1);
                }
                else
                {
                    Intent intent = new Intent(Intent.ActionGetContent);
                    intent.SetType("image/*");
                    // The picker returns the chosen image's Uri in the result data under request
                    // 0.
                    StartActivityForResult(intent, 0);
                }
            };
        }

        public void PerformCrop(Android.Net.Uri picUri, string title)
        {
            try
            {
                // Devices with no activity for this action throw ActivityNotFoundException, which
                // the catch turns into a toast.
                Intent cropIntent = new Intent("com.android.camera.action.CROP");
                cropIntent.SetDataAndType(picUri, "image/*");
                cropIntent.PutExtra("crop", "true");
                // Asks for a square 1:1 crop scaled to 256 by 256, delivered under request 2.
                cropIntent.PutExtra("aspectX", 1);
                cropIntent.PutExtra("aspectY", 1);
                cropIntent.PutExtra("outputX", 256);
                cropIntent.PutExtra("outputY", 256);
                StartActivityForResult(cropIntent, 2);
            }
            catch (ActivityNotFoundException)
            {
                Toast.MakeText(Activity, "This device doesn't support the crop action!", ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// A date picker opened on date whose choice goes to listener; tag names the field it sets.
        /// </summary>
        public class DatePickerDialogFragment : Android.Support.V4.App.DialogFragment
        {
            private readonly Context context;
            private readonly DateTime date;
            private readonly DatePickerDialog.IOnDateSetListener listener;

            public DatePickerDialogFragment(Context context, DateTime date, DatePickerDialog.IOnDateSetListener listener, string tag = null)
            {
                this.context = context;
                this.date = date;
                this.listener = listener;
            }

            public override Dialog OnCreateDialog(Bundle savedState)
            {
                // DateTime months run 1 to 12 while the dialog's run 0 to 11, so March (3) is
                // passed as 2.
                return new DatePickerDialog(context, listener, date.Year, date.Month - 1, date.Day);
            }
        }
    }
}
