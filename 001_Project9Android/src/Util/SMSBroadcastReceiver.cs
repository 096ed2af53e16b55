using System;

namespace Project9Android.Util
{
    using Android.App;
    using Android.Content;
     using Android.OS;
     using Android.Runtime;
     using Android.Telephony;

   
     /// <summary>
     /// Only SMS_RECEIVED broadcasts are handled; other actions return at once. Receiving them
     /// requires the RECEIVE_SMS permission.
     /// </summary>
     [BroadcastReceiver(Enabled = true, Label = "SMS Receiver")]
    public class SMSBroadcastReceiver : BroadcastReceiver
    {
        /// <summary>
        /// Action of intent
        /// </summary>
        const string IntentAction = "android.provider.Telephony.SMS_RECEIVED";

        /// <summary>
        /// Function called when a intent has been received.
        /// </summary>
        /// <param name="context">Application context where intent has been received</param>
        /// <param name="intent">The intent recieved</param>
        public override void OnReceive(Context context, Intent intent)
        {

            try
            {


               if (intent.Action != IntentAction)
                 {
                // Not the intent we are looking for:
                return; 
                 }

              Bundle intentExtras = intent.Extras;

               if (intentExtras == null)
               {
                   return;
                }

               // A missing "pdus" extra gives null here. raw.Handle then throws into the catch.
               Java.Lang.Object raw = intentExtras.Get("pdus");

               // Get messages:
               Java.Lang.Object[] pdus = JNIEnv.GetArray<Java.Lang.Object>(raw.Handle);

                // Prepare the messages for Android:
                SmsMessage[] messages = new SmsMessage[pdus.Length];
                // Each PDU is matched on its own, so a phrase split across parts of a long message
                // is not seen. Every matching PDU triggers its own verification call.
                for (int i = 0; i < messages.Length; i++)
                {
                    // Convert pdus object[] to byte[][]:
                    byte[] pduBytes = new byte[JNIEnv.GetArrayLength(pdus[i].Handle)];
                    JNIEnv.CopyArray(pdus[i].Handle, pduBytes);
                            // Parse all Pdus into a message:
                     messages[i] = SmsMessage.CreateFromPdu(pduBytes);

                  if((messages[i].DisplayMessageBody != null) && (messages[i].DisplayMessageBody.Contains("Your Registration OTP is :")))
                   {
                        // Takes the text between the first and second colon, then cuts at the
                        // first newline. Example: "Your Registration OTP is : 4821\nThanks" gives
                        // " 4821", which is trimmed to "4821". The body must contain no colon
                        // before the phrase.
                        string messageBody = messages[i].DisplayMessageBody.Split(':')[1];
                        messageBody = messageBody.Split('\n')[0];
                             OTPActivity.Instance.VerifyUserLoginCredentials(Utility.GetUserPreference(Constants.MOBILENUMBER), messageBody.Trim());

                    }
                }
            }
            catch (Exception incomingException)
            {
                Android.Util.Log.Error(Constants.APPNAME, incomingException.Message);
            }
        }


}
}
