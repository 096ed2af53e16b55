using System;
using Android.App;
using Android.Content;

namespace Project9Android.Util
{
    /// <summary>
    /// A message dialog shown as soon as it is made. Click is raised with the pressed button as the
    /// sender: AlertResult.OK for the first button, AlertResult.CANCEL for the second.
    /// </summary>
    public class Alert
    {
        private readonly AlertDialog dialog;

        public event EventHandler Click;

        public Alert(Context owner, AlertType type, string title, string message, string button1Text, string button2Text, bool cancelable)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(owner);
            builder.SetTitle(title);
            builder.SetMessage(message);
            builder.SetCancelable(cancelable);
            if (type == AlertType.ERROR)
                builder.SetIcon(Android.Resource.Drawable.IcDialogAlert);
            if (!string.IsNullOrEmpty(button1Text))
                builder.SetPositiveButton(button1Text, (s, e) => OnClick(AlertResult.OK));
            if (!string.IsNullOrEmpty(button2Text))
                builder.SetNegativeButton(button2Text, (s, e) => OnClick(AlertResult.CANCEL));
            dialog = builder.Create();
            dialog.Show();
        }

        private void OnClick(AlertResult result)
        {
            if (Click != null)
                Click(result, EventArgs.Empty);
        }

        public void Dismiss()
        {
            dialog.Dismiss();
        }
    }
}
