// Stands in for the Android host API: Android.Telephony. An SMS pdu here is the UTF-8 text "FROM\nBODY" that the host's `sms` command makes.
namespace Android.Telephony
{
    public class SmsMessage : Java.Lang.Object
    {
        public string DisplayMessageBody { get; private set; }
        public static SmsMessage CreateFromPdu(byte[] pdu)
        {
            string text = System.Text.Encoding.UTF8.GetString(pdu);
            int nl = text.IndexOf('\n');
            return new SmsMessage { DisplayMessageBody = text.Substring(nl + 1) };
        }
    }

    public class TelephonyManager : Java.Lang.Object
    {
        // no SIM number or operator known, as on many devices
        public virtual string Line1Number => "";
        public virtual string NetworkOperator => "";
    }
}
